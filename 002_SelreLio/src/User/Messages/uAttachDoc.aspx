<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="uAttachDoc.aspx.cs" Inherits="SelreLio.User.Messages.uAttachDoc" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Attach a file</title>
</head>
<body>
    <form id="frmUsrAttchDoc" runat="server" enctype="multipart/form-data">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                // The files are kept in the session; closing tells the send page to add them.
                function CloseWindow() {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('attached');
                }
                // At least one file must be chosen.
                function cvRequired_ClientValidate(source, args) {
                    args.IsValid = Array.prototype.some.call(document.querySelectorAll('input[type=file]'), function (f) { return f.value != ''; });
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnAttch" runat="server" Value="1" Text="Attach" meta:resourcekey="tlbbtnAttchResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <telerik:RadUpload ID="upAttachDoc" runat="server" />
            <asp:CustomValidator ID="cvRequired" runat="server" ClientValidationFunction="cvRequired_ClientValidate" Display="None"
                ErrorMessage="Choose a file to attach." meta:resourcekey="cvRequiredResource1" />
        </asp:Panel>
        
        <telerik:RadAjaxManager ID="ajxMgr" runat="server" />
    </form>
</body>
</html>
