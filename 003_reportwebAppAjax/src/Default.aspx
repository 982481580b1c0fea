<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="report_webApp_Ajax._Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Activity reports</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadScriptBlock ID="scriptblock" runat="server" />
        <table>
            <tr>
                <td>From</td>
                <td><telerik:RadDateTimePicker ID="RadDateTimePicker1" runat="server" /></td>
                <td>To</td>
                <td><telerik:RadDateTimePicker ID="RadDateTimePicker2" runat="server" /></td>
            </tr>
            <tr>
                <td>Report</td>
                <td colspan="3">
                    <telerik:RadComboBox ID="RadComboBox1" runat="server" Width="320px">
                        <Items>
                            <telerik:RadComboBoxItem Value="1" Text="Faxes and pages sent per day (chart)" />
                            <telerik:RadComboBoxItem Value="2" Text="Faxes and pages received per day (chart)" />
                            <telerik:RadComboBoxItem Value="3" Text="Fax activity per day" />
                            <telerik:RadComboBoxItem Value="4" Text="Faxes sent per user" />
                            <telerik:RadComboBoxItem Value="5" Text="Faxes received per user" />
                            <telerik:RadComboBoxItem Value="6" Text="Faxes sent per domain" />
                            <telerik:RadComboBoxItem Value="8" Text="Failed fax transmissions" />
                            <telerik:RadComboBoxItem Value="9" Text="Fax numbers dialled most" />
                            <telerik:RadComboBoxItem Value="10" Text="Outbound port utilization" />
                            <telerik:RadComboBoxItem Value="11" Text="Inbound port utilization" />
                            <telerik:RadComboBoxItem Value="12" Text="Port utilization (24 hours)" />
                            <telerik:RadComboBoxItem Value="13" Text="Total pages by owner" />
                        </Items>
                    </telerik:RadComboBox>
                    <asp:Button ID="Button1" runat="server" Text="Show" OnClick="Button1_Click" />
                </td>
            </tr>
        </table>
        <asp:Panel ID="pnlData" runat="server">
            <telerik:ReportViewer ID="ReportViewer1" runat="server" Width="100%" />
        </asp:Panel>
    </form>
</body>
</html>
