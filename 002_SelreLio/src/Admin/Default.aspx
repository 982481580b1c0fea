<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="SelreLio.AdminDefault" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Administration</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>Administration</h1>
        <p>Signed in as <asp:Label ID="lblUser" runat="server" /> (<asp:Label ID="lblDomain" runat="server" />) &middot; <a href="../Logout.aspx">Sign out</a></p>
        <h2>Domain management</h2>
        <ul>
            <li><a href="DmnMgnt/aDmnInfo.aspx">Domains</a></li>
            <li><a href="DmnMgnt/Admin_DmnMgnt_AddressBook.aspx">Domain address books</a></li>
            <li><a href="DmnMgnt/Admin_DmnMgnt_UserGroupsForm.aspx">User groups</a></li>
            <li><a href="DmnMgnt/aDmnDocFolders.aspx">Domain document folders</a></li>
            <li><a href="DmnMgnt/DeliveryTemplateForm.aspx?did=<%= authUser.DomainID %>">Delivery templates</a></li>
            <li><a href="DmnMgnt/aResetPwd.aspx">Reset a user's password</a></li>
        </ul>
        <h2>Domain settings</h2>
        <ul>
            <li><a href="DmnSetting/DomainSettingForm.aspx">Domain settings</a></li>
            <li><a href="DmnSetting/Admin_DmnSetting_UserPermissionForm.aspx">User permissions</a></li>
            <li><a href="DmnSetting/Admin_DmnSetting_TrackCfgs.aspx">Tracking</a></li>
            <li><a href="DmnSetting/Admin_DmnSetting_TrackDictionaries.aspx">Tracking dictionaries</a></li>
            <li><a href="DmnSetting/Admin_DmnSetting_BlackListSubs.aspx">Blacklist subscriptions</a></li>
            <li><a href="DmnSetting/Admin_DmnSetting_RelayServerSetting.aspx">Relay server</a></li>
            <li><a href="DmnSetting/aInboundRoute.aspx">Inbound routes</a></li>
        </ul>
        <h2>Global settings</h2>
        <ul>
            <li><a href="GlobalSetting/Admin_GlobalSetting_ServerSettingForm.aspx">Server settings</a></li>
            <li><a href="GlobalSetting/Admin_GlobalSetting_DomainPermissions.aspx">Domain permissions</a></li>
            <li><a href="GlobalSetting/Admin_GlobalSetting_DocStoreForm.aspx">Document stores</a></li>
            <li><a href="GlobalSetting/admin_globalsetting_blacklistpubs.aspx">Blacklists</a></li>
            <li><a href="GlobalSetting/admin_globalsetting_emailmappingform.aspx">E-mail mapping</a></li>
            <li><a href="GlobalSetting/admin_globalsetting_inboundrouteform.aspx">Inbound routing</a></li>
            <li><a href="GlobalSetting/admin_globalsetting_outboundrouteform.aspx">Outbound routing</a></li>
            <li><a href="GlobalSetting/admin_globalsetting_printersettingform.aspx">Printers</a></li>
        </ul>
        <h2>Services</h2>
        <ul>
            <li><a href="Services/Admin_Services_FaxAgent.aspx">Fax agents</a></li>
            <li><a href="Services/Queue.aspx?re=queue">Queue</a></li>
            <li><a href="Services/Queue.aspx?re=schedule">Schedule</a></li>
        </ul>
        <h2>Utilities</h2>
        <ul>
            <li><a href="Utilities/WELSARIX_Web_Admin_Utilities_SearchForm.aspx">Message search</a></li>
            <li><a href="Utilities/Admin_Utilities_MessageAction.aspx">Message actions</a></li>
            <li><a href="Utilities/Admin_Utilities_ImportUsers.aspx">Import users</a></li>
            <li><a href="Utilities/Admin_Utilities_ImportContacts.aspx">Import contacts</a></li>
            <li><a href="Utilities/Audit.aspx">Audit</a></li>
            <li><a href="Utilities/aPurge.aspx">Purge</a></li>
            <li><a href="Utilities/aReports.aspx">Reports</a></li>
        </ul>
        <h2>Support</h2>
        <ul>
            <li><a href="Support/Licensing.aspx">Licensing</a></li>
            <li><a href="Support/ProductInfo.aspx">Product information</a></li>
            <li><a href="Support/SupportDoc.aspx">Support documents</a></li>
        </ul>
    </form>
</body>
</html>
