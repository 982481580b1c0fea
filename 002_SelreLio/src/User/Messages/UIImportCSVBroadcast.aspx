<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UIImportCSVBroadcast.aspx.cs" Inherits="SelreLio.User.Messages.uImportCSVBroadcast" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Import recipients</title>
</head>
<body>
    <form id="frmImportCSVBroadcast" runat="server" enctype="multipart/form-data">
        <telerik:RadScriptManager ID="scriptManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                // The files are kept in the session; the broadcast page lists their rows, read with this delimiter.
                function CloseWindow(delimiter) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close(delimiter);
                }
                function cvRequired_ClientValidate(source, args) {
                    args.IsValid = Array.prototype.some.call(document.querySelectorAll('input[type=file]'), function (f) { return f.value != ''; });
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnImport" runat="server" Value="1" Text="Import" meta:resourcekey="tlbbtnImportResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <asp:Label ID="lblFormat" runat="server" Text="Delimiter:" meta:resourcekey="lblFormatResource1" />
            <telerik:RadComboBox ID="ddlFormat" runat="server" Width="150px">
                <Items>
                    <telerik:RadComboBoxItem Value="COMMA" Text="Comma" />
                    <telerik:RadComboBoxItem Value="SEMICOLON" Text="Semicolon" />
                    <telerik:RadComboBoxItem Value="TAB" Text="Tab" />
                    <telerik:RadComboBoxItem Value="CUSTOM" Text="Other" />
                </Items>
            </telerik:RadComboBox>
            <telerik:RadTextBox ID="txtCustom" runat="server" Width="40px" MaxLength="1" />
            <telerik:RadUpload ID="upImport" runat="server" />
            <asp:CustomValidator ID="cvRequired" runat="server" ClientValidationFunction="cvRequired_ClientValidate" Display="None"
                ErrorMessage="Choose a CSV file." meta:resourcekey="cvRequiredResource1" />
        </asp:Panel>
        <telerik:RadAjaxManager ID="ajxMgr" runat="server" />
    </form>
</body>
</html>
