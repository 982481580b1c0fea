<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="aReports.aspx.cs" Inherits="SelreLio.Admin.Utilities.areports" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Reports</title>
</head>
<body>
    <form id="frm" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <script type="text/javascript">
            // The report sites take the administrator (uid) and its domain with its sub-domains (wcDmnID; the
            // report by owner: dmnID, the domain whose domains it lists).
            function openReport(site, scope) {
                var w = $find('<%= winReport.ClientID %>');
                w.setUrl(site + '?uid=<%= authUser.UserID %>&' + (scope || 'wcDmnID') + '=<%= authUser.DomainID %>');
                w.show();
            }
        </script>
        <telerik:RadToolBar ID="tlbMenu" runat="server" Width="100%" />
        <ul>
            <li><a href="#" onclick="openReport('/reportwebAppAjax/Default.aspx'); return false;"><asp:Label ID="activity" runat="server" Text="Activity report" meta:resourcekey="activityResource1" /></a></li>
            <li><a href="#" onclick="openReport('/tblGrid/Default.aspx'); return false;"><asp:Label ID="report" runat="server" Text="Message report" meta:resourcekey="reportResource1" /></a>
                (<a href="#" onclick="openReport('/tblGridByOwner/Default.aspx', 'dmnID'); return false;">by owner</a>)</li>
            <li><a href="#" onclick="openReport('/top10/Default.aspx'); return false;"><asp:Label ID="ten" runat="server" Text="Top 10" meta:resourcekey="tenResource1" /></a></li>
        </ul>
        <telerik:RadWindow ID="winReport" runat="server" Width="1000px" Height="700px" Title="Report" />
    </form>
</body>
</html>
