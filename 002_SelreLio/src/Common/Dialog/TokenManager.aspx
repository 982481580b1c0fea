<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TokenManager.aspx.cs" Inherits="SelreLio.Common.Dialog.TokenManager" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Insert a token</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="scriptmanager" runat="server" />
        <telerik:RadCodeBlock ID="codeblock" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                // The HTML to insert goes back to the cover page editor.
                function insert(html) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close(html);
                }
            </script>
        </telerik:RadCodeBlock>
        <table>
            <tr>
                <td><asp:Label ID="lblTokenGrp" runat="server" Text="Group:" meta:resourcekey="lblTokenGrpResource1" /></td>
                <td><telerik:RadComboBox ID="ddlTokenGrps" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" AutoPostBack="true"
                    OnSelectedIndexChanged="ddlTokenGrps_SelectedIndexChanged" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblToken" runat="server" Text="Token:" meta:resourcekey="lblTokenResource1" /></td>
                <td><telerik:RadComboBox ID="ddlTokens" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" /></td>
            </tr>
        </table>
        <input type="button" value="Insert" onclick="insert($find('<%= ddlTokens.ClientID %>').get_value());" />
        <input type="button" value="Close" onclick="insert('');" />
    </form>
</body>
</html>
