<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BarCodeManager.aspx.cs" Inherits="SelreLio.Common.Dialog.BarCodeManager" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Insert a barcode</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadStyleSheetManager ID="styleSheetManager" runat="server" />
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
                // A barcode of the data, its size the chosen one (Other: the number beside it).
                function insertBarCode() {
                    if (typeof Page_ClientValidate == 'function' && !Page_ClientValidate()) return false;
                    var data = document.getElementById('<%= txtBarCodeData.ClientID %>').value;
                    var size = $find('<%= ddlBarCodeSize.ClientID %>').get_value();
                    if (size == '0') size = $find('<%= ddlBarCodeSizeOther.ClientID %>').get_value();
                    var span = document.createElement('span');
                    span.className = 'barcode';
                    span.setAttribute('data-size', size);
                    span.textContent = data;
                    insert(span.outerHTML);
                    return false;
                }
            </script>
        </telerik:RadCodeBlock>
        <asp:ValidationSummary ID="vsValidation" runat="server" ForeColor="Red" />
        <table>
            <tr>
                <td><asp:Label ID="lblBarCodeData" runat="server" Text="Data:" meta:resourcekey="lblBarCodeDataResource1" /></td>
                <td>
                    <telerik:RadTextBox ID="txtBarCodeData" runat="server" Width="250px" />
                    <asp:RequiredFieldValidator ID="rfvBarCodeData" runat="server" ControlToValidate="txtBarCodeData" Display="None"
                        ErrorMessage="Enter the barcode's data." meta:resourcekey="rfvBarCodeDataResource1" />
                </td>
            </tr>
            <tr>
                <td><asp:Label ID="lblBarCodeSize" runat="server" Text="Size:" meta:resourcekey="lblBarCodeSizeResource1" /></td>
                <td>
                    <telerik:RadComboBox ID="ddlBarCodeSize" runat="server" Width="150px" />
                    <telerik:RadComboBox ID="ddlBarCodeSizeOther" runat="server" Width="80px" />
                </td>
            </tr>
        </table>
        <asp:Button ID="btnInsert" runat="server" Text="Insert" OnClientClick="return insertBarCode();" meta:resourcekey="btnInsertResource1" />
        <input id="btnClose" runat="server" type="button" value="Close" onclick="insert('');" />
    </form>
</body>
</html>
