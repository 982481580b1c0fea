<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupportDoc.aspx.cs" Inherits="SelreLio.Admin.Support.SupportDoc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Support</title>
</head>
<body>
    <form id="frmSuppDoc" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadToolBar ID="tlbMenu" runat="server" Width="100%" />
        <asp:Label ID="lblSuppInfo" runat="server" Text="Support" Font-Bold="true" meta:resourcekey="lblSuppInfoResource1" />
        <p><asp:Label ID="lblSupport" runat="server" Text="For help with this fax server, contact your support provider." meta:resourcekey="lblSupportResource1" /></p>
        <p><asp:Label ID="lblTicket" runat="server" Text="Give the serial shown on the licensing page and what you did when the problem came." meta:resourcekey="lblTicketResource1" /></p>
        <p><asp:Label ID="lblAcct" runat="server" Text="Your account with the support provider is needed to open a ticket." meta:resourcekey="lblAcctResource1" /></p>
        <asp:HyperLink ID="hlFxcSuppSite" runat="server" Text="Support site" meta:resourcekey="hlFxcSuppSiteResource1" />
    </form>
</body>
</html>
