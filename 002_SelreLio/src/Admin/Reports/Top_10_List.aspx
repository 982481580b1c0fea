<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Top_10_List.aspx.cs" Inherits="SelreLio.Admin.Reports.Top_10_List" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Top 10</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <h3><asp:Label ID="Label1" runat="server" Text="Top 10" meta:resourcekey="Label1Resource1" /></h3>
        <asp:Label ID="Label2" runat="server" Text="From" meta:resourcekey="Label2Resource1" /> <telerik:RadDatePicker ID="RadDatePicker1" runat="server" />
        <asp:Label ID="Label3" runat="server" Text="To" meta:resourcekey="Label3Resource1" /> <telerik:RadDatePicker ID="RadDatePicker2" runat="server" />
        <asp:Label ID="Label4" runat="server" Text="Domain" meta:resourcekey="Label4Resource1" /> <telerik:RadComboBox ID="RadComboBox1" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="Show" meta:resourcekey="Button1Resource1" />
    </form>
</body>
</html>
