<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="default_tblGrid_web_byOwner._Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Message report by owner</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadScriptBlock ID="scriptblock" runat="server" />
        <table>
            <tr><td><asp:Label ID="Label1" runat="server" Text="Domain" /></td><td><telerik:RadComboBox ID="radCbbDomainList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="radCbbDomainList_SelectedIndexChanged" /></td>
                <td>User</td><td><telerik:RadComboBox ID="radCbbUserList" runat="server" /></td></tr>
        </table>
        <table>
            <tr><td>From</td><td><telerik:RadDateTimePicker ID="RadDateTimePicker1" runat="server" /></td>
                <td>To</td><td><telerik:RadDateTimePicker ID="RadDateTimePicker2" runat="server" /></td></tr>
            <tr><td>Status</td><td><telerik:RadComboBox ID="radCbbStatusList" runat="server"><Items>
                            <telerik:RadComboBoxItem Value="-1" Text="All" />
                            <telerik:RadComboBoxItem Value="0" Text="Completed" />
                            <telerik:RadComboBoxItem Value="1" Text="Failed" />
                            <telerik:RadComboBoxItem Value="5" Text="In queue" />
                            <telerik:RadComboBoxItem Value="7" Text="Sending" />
                            <telerik:RadComboBoxItem Value="15" Text="Cancelled" />
                            <telerik:RadComboBoxItem Value="23" Text="Paused" />
                        </Items></telerik:RadComboBox></td>
                <td>Direction</td><td><telerik:RadComboBox ID="radCbbDirectionList" runat="server"><Items>
                            <telerik:RadComboBoxItem Value="-1" Text="Both" />
                            <telerik:RadComboBoxItem Value="1" Text="Outbound" />
                            <telerik:RadComboBoxItem Value="2" Text="Inbound" />
                        </Items></telerik:RadComboBox></td></tr>
            <tr><td>Include notifications</td><td><telerik:RadComboBox ID="radCbbNotifyList" runat="server"><Items>
                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                            <telerik:RadComboBoxItem Value="0" Text="No" />
                        </Items></telerik:RadComboBox></td>
                <td>Message number</td><td><telerik:RadTextBox ID="radtxtboxMsgNo" runat="server" /></td></tr>
            <tr><td>Sender name</td><td><telerik:RadTextBox ID="radtxtboxSenderName" runat="server" /></td>
                <td>Recipient name</td><td><telerik:RadTextBox ID="radtxtboxRecpName" runat="server" /></td></tr>
            <tr><td>Recipient address</td><td><telerik:RadTextBox ID="radtxtboxRecpAddr" runat="server" /></td>
                <td></td><td><asp:Button ID="btnGenerateReport" runat="server" Text="Show" OnClick="btnGenerateReport_Click" /></td></tr>
        </table>
        <asp:Panel ID="pnlData" runat="server">
            <telerik:ReportViewer ID="ReportViewer1" runat="server" Width="100%" />
        </asp:Panel>
    </form>
</body>
</html>
