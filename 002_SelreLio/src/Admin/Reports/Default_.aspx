<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default_.aspx.cs" Inherits="SelreLio.Admin.Reports.Default_Report" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Message report</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <h3><asp:Label ID="Label1" runat="server" Text="Message report" meta:resourcekey="Label1Resource1" /></h3>
        <table>
            <tr><td><asp:Label ID="Label3" runat="server" Text="Period" meta:resourcekey="Label3Resource1" /></td><td><asp:Label ID="Label4" runat="server" Text="From" meta:resourcekey="Label4Resource1" /> <telerik:RadDatePicker ID="RadDatePicker1" runat="server" /></td><td><asp:Label ID="Label5" runat="server" Text="To" meta:resourcekey="Label5Resource1" /> <telerik:RadDatePicker ID="RadDatePicker2" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label6" runat="server" Text="Status" meta:resourcekey="Label6Resource1" /></td><td colspan="2"><telerik:RadComboBox ID="RadComboBox1" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label7" runat="server" Text="Direction" meta:resourcekey="Label7Resource1" /></td><td colspan="2"><telerik:RadComboBox ID="RadComboBox3" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label8" runat="server" Text="Notification" meta:resourcekey="Label8Resource1" /></td><td colspan="2"><telerik:RadComboBox ID="RadComboBox2" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label9" runat="server" Text="Sender" meta:resourcekey="Label9Resource1" /></td><td><telerik:RadTextBox ID="RadTextBox1" runat="server" /></td><td><asp:Label ID="Label13" runat="server" Text="" meta:resourcekey="Label13Resource1" /></td></tr>
            <tr><td><asp:Label ID="Label11" runat="server" Text="Recipient" meta:resourcekey="Label11Resource1" /></td><td><telerik:RadTextBox ID="RadTextBox3" runat="server" /></td><td></td></tr>
            <tr><td><asp:Label ID="Label10" runat="server" Text="Message number" meta:resourcekey="Label10Resource1" /></td><td><telerik:RadTextBox ID="RadTextBox2" runat="server" /></td><td><asp:Label ID="Label14" runat="server" Text="" meta:resourcekey="Label14Resource1" /></td></tr>
            <tr><td><asp:Label ID="Label12" runat="server" Text="Address" meta:resourcekey="Label12Resource1" /></td><td><telerik:RadTextBox ID="RadTextBox4" runat="server" /></td><td></td></tr>
        </table>
        <asp:Button ID="Button1" runat="server" Text="Show" meta:resourcekey="Button1Resource1" />
    </form>
</body>
</html>
