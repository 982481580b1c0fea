<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UploadDocument.aspx.cs" Inherits="SelreLio.User.Documents.UploadDocument" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Document</title>
</head>
<body>
    <form id="frmUplDoc" runat="server" enctype="multipart/form-data">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                // Called by the page after a save: returns "notification;ok;message" to the opener.
                function closeWin(msg) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('notification;ok;' + msg);
                }
                // No file is required in edit mode (upload row hidden) or for a cover page (type 2), whose
                // content comes from the cover page editor through the session.
                function setFileRequired() {
                    if (typeof ValidatorEnable != 'function') return;
                    var row = document.getElementById('<%= upload.ClientID %>');
                    var hidden = row && row.style.display == 'none';
                    var type = $find('<%= ddlType.ClientID %>').get_value();
                    ValidatorEnable(document.getElementById('<%= rfvUplFl.ClientID %>'), !(hidden || type == '2'));
                }
                function tlbMenu_ClientButtonClicking(sender, args) {
                    var v = args.get_item().get_value();
                    if (v == '2') {
                        args.set_cancel(true);
                        var oWnd = $find('<%= winCP.ClientID %>');
                        oWnd.setUrl('../../Common/Dialog/CoverPageEditor.aspx');
                        oWnd.show();
                    }
                    else if (v == '1') setFileRequired();
                }
                window.addEventListener('load', setFileRequired);
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnCPE" Value="2" runat="server" Text="Cover page editor" CausesValidation="false" meta:resourcekey="tlbbtnCPEResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgDoc" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblCrDoc" runat="server" Font-Bold="true" Text="Document information" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblName" runat="server" Text="Name:" meta:resourcekey="lblNameResource1" />
                        <asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="txtName" Display="Dynamic"
                            ErrorMessage="Name is required." Text="*" meta:resourcekey="rfvNameResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtName" runat="server" Width="250px" MaxLength="128" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblType" runat="server" Text="Type:" meta:resourcekey="lblTypeResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlType" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblFolder" runat="server" Text="Folder:" meta:resourcekey="lblFolderResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlFolder" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblVisibility" runat="server" Text="Visibility:" meta:resourcekey="lblVisibilityResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlVisibility" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblDesc" runat="server" Text="Description:" meta:resourcekey="lblDescResource1" /></td>
                    <td><telerik:RadTextBox ID="txtDesc" runat="server" Width="250px" MaxLength="512" /></td>
                </tr>
                <tr id="upload" runat="server">
                    <td></td>
                    <td>
                        <asp:Label ID="lblUplFl" runat="server" Text="File:" meta:resourcekey="lblUplFlResource1" />
                        <asp:RequiredFieldValidator ID="rfvUplFl" runat="server" ControlToValidate="upUplFl" Display="Dynamic"
                            ErrorMessage="A file is required." Text="*" meta:resourcekey="rfvUplFlResource1" />
                    </td>
                    <td><asp:FileUpload ID="upUplFl" runat="server" /></td>
                </tr>
            </table>
        </asp:Panel>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadWindowManager ID="winMgr" runat="server" />
        <telerik:RadWindow ID="winCP" runat="server" Modal="true" Width="800px" Height="600px" Title="Cover page editor" />
    </form>
</body>
</html>
