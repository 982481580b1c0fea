<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="uImageViewerF.aspx.cs" Inherits="SelreLio.User.Messages.uImageViewerP" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Pages</title>
    <style type="text/css">.thumbnailSelected { border: 2px solid #369; } .thumbnail { border: 1px solid #ccc; }</style>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <telerik:RadStyleSheetManager ID="RadStyleSheetManager1" runat="server" />
        <telerik:RadScriptBlock ID="scriptBlock" runat="server">
            <script type="text/javascript">
                function field(id) { return document.getElementById(id); }
                // Pages left out of a print or download: their numbers, separated by ",".
                function thumb_Click(cb) {
                    var out = [];
                    document.querySelectorAll('input.pageSel').forEach(function (c) { if (!c.checked) out.push(c.value); });
                    field('<%= hfDeselectedPages.ClientID %>').value = out.join(';');
                    field('<%= chkThumbAll.ClientID %>').checked = out.length == 0;
                }
                function chkThumbAll_Click(cb) { document.querySelectorAll('input.pageSel').forEach(function (c) { c.checked = cb.checked; }); thumb_Click(); }
            </script>
        </telerik:RadScriptBlock>
        <asp:CheckBox ID="chkThumbAll" runat="server" Checked="true" onclick="chkThumbAll_Click(this)" />
        <asp:Label ID="lblPages" runat="server" Text="Page" meta:resourcekey="lblPagesResource1" />
        <telerik:RadComboBox ID="cboSelectFrame" runat="server" Width="60px" />
        <asp:Label ID="lblZoom" runat="server" Text="Zoom" meta:resourcekey="lblZoomResource1" />
        <asp:ImageButton ID="btnZoomOut" runat="server" AlternateText="-" OnClick="btnZoomOut_Click" />
        <asp:ImageButton ID="btnZoomIn" runat="server" AlternateText="+" OnClick="btnZoomIn_Click" />
        <asp:Label ID="lblRotate" runat="server" Text="Turn" meta:resourcekey="lblRotateResource1" />
        <asp:ImageButton ID="btnRotateCounter" runat="server" AlternateText="&#8634;" OnClick="btnRotateCounter_Click" />
        <asp:ImageButton ID="btnRotateClockwise" runat="server" AlternateText="&#8635;" OnClick="btnRotateClockwise_Click" />
        <asp:LinkButton ID="btnRotate0" runat="server" Text="0" OnClick="btnRotate0_Click" />
        <asp:LinkButton ID="btnRotate90" runat="server" Text="90" OnClick="btnRotate90_Click" />
        <asp:LinkButton ID="btnRotate180" runat="server" Text="180" OnClick="btnRotate180_Click" />
        <asp:LinkButton ID="btnRotate270" runat="server" Text="270" OnClick="btnRotate270_Click" />
        <input type="hidden" id="currentRotate" runat="server" />
        <input type="hidden" id="hiddenPath" runat="server" />
        <input type="hidden" id="hiddenZoom" runat="server" />
        <table>
            <tr>
                <td style="vertical-align: top">
                    <div id="thumbNailList" runat="server"><asp:Repeater ID="ThumbnailRepeater" runat="server">
                        <ItemTemplate>
                            <img src="<%# Eval("Path") %>" class="<%# Eval("CssClass") %>" width="<%# Eval("Width") %>" alt="" /><br />
                            <input type="checkbox" class="pageSel" value="<%# Eval("ID") %>" checked="checked" onclick="thumb_Click(this)" /><%# Convert.ToInt32(Eval("ID")) + 1 %>
                        </ItemTemplate>
                    </asp:Repeater></div>
                </td>
                <td style="vertical-align: top"><asp:Image ID="imgView" runat="server" /></td>
            </tr>
        </table>
        <asp:HiddenField ID="hfDeselectedPages" runat="server" />
        <telerik:RadAjaxManager ID="RadAjaxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel" runat="server" />
    </form>
</body>
</html>
