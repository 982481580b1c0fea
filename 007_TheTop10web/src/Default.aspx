<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="TheTop10_web._Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Top 10</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadScriptBlock ID="scriptblock" runat="server" />
        <asp:Label ID="lblReportHeader" runat="server" Text="Top 10" Font-Bold="true" />
        <table>
            <tr><td><asp:Label ID="lblStartDate" runat="server" Text="From" /></td><td><telerik:RadDateTimePicker ID="RadDateTimePicker1" runat="server" /></td>
                <td><asp:Label ID="lblEndDate" runat="server" Text="To" /></td><td><telerik:RadDateTimePicker ID="RadDateTimePicker2" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblReportSelection" runat="server" Text="Report" /></td>
                <td colspan="3"><telerik:RadComboBox ID="RadComboBox1" runat="server">
                        <Items>
                            <telerik:RadComboBoxItem Value="1" Text="Top 10 senders" />
                            <telerik:RadComboBoxItem Value="2" Text="Top 10 recipients" />
                        </Items>
                    </telerik:RadComboBox>
                    <asp:Button ID="Button1" runat="server" Text="Show" OnClick="Button1_Click" /></td></tr>
        </table>
        <asp:Panel ID="pnlData" runat="server">
            <telerik:ReportViewer ID="ReportViewer1" runat="server" Width="100%" />
        </asp:Panel>
    </form>
</body>
</html>
