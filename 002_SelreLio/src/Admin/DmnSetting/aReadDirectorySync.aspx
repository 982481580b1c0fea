<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="aReadDirectorySync.aspx.cs" Inherits="SelreLio.Admin.DmnSetting.aReadDirectorySync" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Read directory</title>
</head>
<body>
    <form id="frmReadDirSync" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server" />
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <table>
            <tr>
                <td><asp:Image ID="imgDirConn" runat="server" Visible="false" /></td>
                <td colspan="4"><asp:Label ID="lblDirConnInfo" runat="server" Font-Bold="true" Text="Directory connection" meta:resourcekey="lblDirConnInfoResource1" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Label ID="lblSrchPath" runat="server" Text="Search path:" meta:resourcekey="lblSrchPathResource1" /></td>
                <td colspan="3"><telerik:RadTextBox ID="txtSrchPath" runat="server" Width="500px" ReadOnly="true" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Label ID="lblSrchFilter" runat="server" Text="Search filter:" meta:resourcekey="lblSrchFilterResource1" /></td>
                <td colspan="3"><telerik:RadTextBox ID="txtSrchFilter" runat="server" Width="500px" ReadOnly="true" /></td>
            </tr>
            <tr>
                <td><asp:Image ID="imgDirConn2" runat="server" Visible="false" /></td>
                <td colspan="4"><asp:Label ID="lblDirAttrMap" runat="server" Font-Bold="true" Text="Directory attribute mapping" meta:resourcekey="lblDirAttrMapResource1" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Label ID="lblDesc" runat="server" Text="Description:" meta:resourcekey="lblDescResource1" /></td>
                <td><telerik:RadTextBox ID="txtDesc" runat="server" Width="200px" ReadOnly="true" /></td>
                <td><asp:Label ID="lblDispNm" runat="server" Text="Display name:" meta:resourcekey="lblDispNmResource1" /></td>
                <td><telerik:RadTextBox ID="txtDispNm" runat="server" Width="200px" ReadOnly="true" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Label ID="lblFirstNm" runat="server" Text="First name:" meta:resourcekey="lblFirstNmResource1" /></td>
                <td><telerik:RadTextBox ID="txtFirstNm" runat="server" Width="200px" ReadOnly="true" /></td>
                <td><asp:Label ID="lblMidNm" runat="server" Text="Middle name:" meta:resourcekey="lblMidNmResource1" /></td>
                <td><telerik:RadTextBox ID="txtMidNm" runat="server" Width="200px" ReadOnly="true" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Label ID="lblLastNm" runat="server" Text="Last name:" meta:resourcekey="lblLastNmResource1" /></td>
                <td><telerik:RadTextBox ID="txtLastNm" runat="server" Width="200px" ReadOnly="true" /></td>
                <td><asp:Label ID="lblCompNm" runat="server" Text="Company name:" meta:resourcekey="lblCompNmResource1" /></td>
                <td><telerik:RadTextBox ID="txtCompNm" runat="server" Width="200px" ReadOnly="true" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Label ID="lblUsrNm" runat="server" Text="User name:" meta:resourcekey="lblUsrNmResource1" /></td>
                <td><telerik:RadTextBox ID="txtUsrNm" runat="server" Width="200px" ReadOnly="true" /></td>
                <td><asp:Label ID="lblFxNum" runat="server" Text="Fax number:" meta:resourcekey="lblFxNumResource1" /></td>
                <td><telerik:RadTextBox ID="txtFxNum" runat="server" Width="200px" ReadOnly="true" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Label ID="lblEml" runat="server" Text="E-mail address:" meta:resourcekey="lblEmlResource1" /></td>
                <td><telerik:RadTextBox ID="txtEml" runat="server" Width="200px" ReadOnly="true" /></td>
                <td><asp:Label ID="lblRouteDigit" runat="server" Text="Routing digits:" meta:resourcekey="lblRouteDigitResource1" /></td>
                <td><telerik:RadTextBox ID="txtRouteDigit" runat="server" Width="200px" ReadOnly="true" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Label ID="lblTelNum" runat="server" Text="Telephone number:" meta:resourcekey="lblTelNumResource1" /></td>
                <td><telerik:RadTextBox ID="txtTelNum" runat="server" Width="200px" ReadOnly="true" /></td>
                <td><asp:Label ID="lblSyncID" runat="server" Text="Sync ID:" meta:resourcekey="lblSyncIDResource1" /></td>
                <td><telerik:RadTextBox ID="txtSyncID" runat="server" Width="200px" ReadOnly="true" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Label ID="lblGroup" runat="server" Text="Group:" meta:resourcekey="lblGroupResource1" /></td>
                <td><telerik:RadTextBox ID="txtGroup" runat="server" Width="200px" ReadOnly="true" /></td>
                <td><asp:Label ID="lblDistNm" runat="server" Text="Distinguished name:" meta:resourcekey="lblDistNmResource1" /></td>
                <td><telerik:RadTextBox ID="txtDistNm" runat="server" Width="200px" ReadOnly="true" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Label ID="lblCP" runat="server" Text="Cover page:" meta:resourcekey="lblCPResource1" /></td>
                <td><telerik:RadTextBox ID="txtCP" runat="server" Width="200px" ReadOnly="true" /></td>
                <td><asp:Label ID="lblPriority" runat="server" Text="Priority:" meta:resourcekey="lblPriorityResource1" /></td>
                <td><telerik:RadTextBox ID="txtPriority" runat="server" Width="200px" ReadOnly="true" /></td>
            </tr>
            <tr>
                <td></td>
                <td colspan="4"><asp:Label ID="Label1" runat="server" /></td>
            </tr>
            <tr>
                <td><asp:Image ID="imgDirConn3" runat="server" Visible="false" /></td>
                <td colspan="4"><asp:Label ID="lblResultFromReadingDir" runat="server" Font-Bold="true" Text="Result from reading the directory" meta:resourcekey="lblResultFromReadingDirResource1" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Label ID="lblTotalUsr" runat="server" Text="Total users:" meta:resourcekey="lblTotalUsrResource1" /></td>
                <td colspan="3"><telerik:RadTextBox ID="txtTotalUsr" runat="server" Width="100px" ReadOnly="true" /></td>
            </tr>
        </table>
        <fx:FXGrid ID="grdReadDir" runat="server" AutoGenerateColumns="true" AllowPaging="true"
            OnNeedDataSource="grdReadDir_NeedDataSource">
            <MasterTableView NoMasterRecordsText="No users to display." />
        </fx:FXGrid>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgAlp" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
