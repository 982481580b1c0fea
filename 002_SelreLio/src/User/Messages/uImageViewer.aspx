<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="uImageViewer.aspx.cs" Inherits="SelreLio.User.Messages.uImageViewer" %>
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
                // The page is drawn at the zoom and turn the hidden fields hold.
                function showPage() {
                    var img = field('<%= imgEd.ClientID %>'); if (!img || !img.getAttribute('src')) return;
                    var u = new URL(img.src, window.location.href);
                    u.searchParams.set('zoom', field('<%= hiddenZoom.ClientID %>').value);
                    u.searchParams.set('rotate', field('<%= currentRotate.ClientID %>').value);
                    img.src = u.toString();
                }
                function turn(by) { var r = field('<%= currentRotate.ClientID %>'); r.value = ((parseInt(r.value || '0', 10) + by) % 360 + 360) % 360; }
                // Pages left out of a print or download: their numbers, separated by ",".
                function thumb_Click(cb) {
                    var out = [];
                    document.querySelectorAll('input.pageSel').forEach(function (c) { if (!c.checked) out.push(c.value); });
                    field('<%= hfDeselectedPages.ClientID %>').value = out.join(';');
                    field('<%= chkThumbAll.ClientID %>').checked = out.length == 0;
                }
                function chkThumbAll_Click(cb) { document.querySelectorAll('input.pageSel').forEach(function (c) { c.checked = cb.checked; }); thumb_Click(); }
                window.addEventListener('load', showPage);
            </script>
        </telerik:RadScriptBlock>
        <asp:CheckBox ID="chkThumbAll" runat="server" Checked="true" onclick="chkThumbAll_Click(this)" />
        <asp:Label ID="lblPages" runat="server" Text="Page" meta:resourcekey="lblPagesResource1" />
        <telerik:RadComboBox ID="cboSelectFrame" runat="server" Width="60px" AutoPostBack="true" OnSelectedIndexChanged="cboSelectFrame_OnSelectedIndexChanged" />
        <asp:Label ID="lblZoom" runat="server" Text="Zoom" meta:resourcekey="lblZoomResource1" />
        <asp:ImageButton ID="btnZoomOut" runat="server" AlternateText="-" OnClick="btnZoomOut_Click" />
        <asp:ImageButton ID="btnZoomIn" runat="server" AlternateText="+" OnClick="btnZoomIn_Click" />
        <asp:Label ID="lblRotate" runat="server" Text="Turn" meta:resourcekey="lblRotateResource1" />
        <asp:ImageButton ID="btnRotateCounter" runat="server" AlternateText="&#8634;" OnClientClick="turn(-90)" OnClick="btnRotateCounter_Click" />
        <asp:ImageButton ID="btnRotateClockwise" runat="server" AlternateText="&#8635;" OnClientClick="turn(90)" OnClick="btnRotateClockwise_Click" />
        <input type="hidden" id="currentRotate" runat="server" />
        <input type="hidden" id="hiddenPath" runat="server" />
        <input type="hidden" id="hiddenZoom" runat="server" />
        <table>
            <tr>
                <td style="vertical-align: top">
                    <asp:DataList ID="ThumbnailRepeater" runat="server">
                        <ItemTemplate>
                            <img src="<%# Eval("Path") %>" class="<%# Eval("CssClass") %>" width="<%# Eval("Width") %>" alt="" /><br />
                            <input type="checkbox" class="pageSel" value="<%# Eval("ID") %>" checked="checked" onclick="thumb_Click(this)" /><%# Convert.ToInt32(Eval("ID")) + 1 %>
                        </ItemTemplate>
                    </asp:DataList>
                </td>
                <td style="vertical-align: top"><telerik:RadImageEditor ID="imgEd" runat="server" OnImageLoading="imgEd_ImageLoading" /></td>
            </tr>
        </table>
        <asp:HiddenField ID="hfDeselectedPages" runat="server" />
        <telerik:RadAjaxManager ID="RadAjaxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel" runat="server" />
    </form>
</body>
</html>
