<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Activity_Report.aspx.cs" Inherits="SelreLio.Admin.Reports.Activity_Report" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Activity report</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="From" meta:resourcekey="Label1Resource1" /> <telerik:RadDateInput ID="RadDateInput1" runat="server" />
        <asp:Label ID="Label3" runat="server" Text="To" meta:resourcekey="Label3Resource1" /> <telerik:RadDateInput ID="RadDateInput2" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Domain" meta:resourcekey="Label2Resource1" /> <telerik:RadComboBox ID="RadComboBox1" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="Show" meta:resourcekey="Button1Resource1" />
        <telerik:RadDataPager ID="RadDataPager1" runat="server" />
    </form>
</body>
</html>
