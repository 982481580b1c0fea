<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="aTestSendEmail.aspx.cs" Inherits="SelreLio.Admin.DmnSetting.aTestSendEmail" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Send test e-mail</title>
</head>
<body>
    <form id="frmTestSndEml" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSndTest" Value="10" runat="server" Text="Send test e-mail" meta:resourcekey="tlbbtnSndTestResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgMSvr" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblTestSndEml" runat="server" Font-Bold="true" Text="Send test e-mail" meta:resourcekey="lblTestSndEmlResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblSdrEml" runat="server" Text="Sender e-mail address:" meta:resourcekey="lblSdrEmlResource1" />
                        <asp:RequiredFieldValidator ID="rfvSdrEml" runat="server" ControlToValidate="txtSdrEml" Display="Dynamic"
                            ErrorMessage="Sender e-mail address is required." Text="*" meta:resourcekey="rfvSdrEmlResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtSdrEml" runat="server" Width="300px" MaxLength="255" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblTo" runat="server" Text="To:" meta:resourcekey="lblToResource1" />
                        <asp:RequiredFieldValidator ID="rfvTo" runat="server" ControlToValidate="txtTo" Display="Dynamic"
                            ErrorMessage="Recipient e-mail address is required." Text="*" meta:resourcekey="rfvToResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtTo" runat="server" Width="300px" MaxLength="255" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblPriority" runat="server" Text="Priority:" meta:resourcekey="lblPriorityResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlPriority" runat="server" Width="150px" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblSubject" runat="server" Text="Subject:" meta:resourcekey="lblSubjectResource1" /></td>
                    <td><telerik:RadTextBox ID="txtSubject" runat="server" Width="300px" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblBody" runat="server" Text="Message:" meta:resourcekey="lblBodyResource1" /></td>
                    <td><telerik:RadTextBox ID="txtBody" runat="server" Width="300px" TextMode="MultiLine" Rows="8" /></td>
                </tr>
            </table>
        </asp:Panel>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
