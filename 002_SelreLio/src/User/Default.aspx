<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="SelreLio.UserDefault" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Messages</title>
</head>
<body>
    <script type="text/javascript">
        // A page opened from here (the broadcast) reports its result when it is done.
        function rebindGrd(msg, status) { document.getElementById('lblResult').textContent = msg; }
    </script>
    <form id="form1" runat="server">
        <h1>Messages</h1>
        <p>Signed in as <asp:Label ID="lblUser" runat="server" /> &middot; <a href="../Logout.aspx">Sign out</a></p>
        <p id="lblResult"></p>
        <ul>
            <li><a href="Messages/uMsg.aspx?id=1001&amp;folder=Inbox">Mailbox: Inbox</a></li>
            <li><a href="Messages/uMsg.aspx?id=1002&amp;folder=Outbox">Mailbox: Outbox</a></li>
            <li><a href="Messages/uMsg.aspx?id=1003&amp;folder=Sent">Mailbox: Sent</a></li>
            <li><a href="Messages/uMsg.aspx?id=1004&amp;folder=Failed">Mailbox: Failed</a></li>
            <li><a href="Messages/uMsg.aspx?id=1005&amp;folder=Cancelled">Mailbox: Cancelled</a></li>
            <li><a href="Messages/uMsg.aspx?id=1006&amp;folder=Hold">Mailbox: Hold</a></li>
            <li><a href="Messages/uMsg.aspx?id=1007&amp;folder=Trash">Mailbox: Trash</a></li>
            <li><a href="Messages/uMsg.aspx?id=1011&amp;folder=Approval">Mailbox: Approval</a></li>
            <li><a href="Messages/uMsg.aspx?id=1008&amp;folder=Unrouted">Mailbox: Unrouted</a></li>
            <li><a href="Messages/fSendMessage.aspx">Send a message</a></li>
            <li><a href="Messages/SendBroadcast.aspx" onclick="window.open(this.href, 'broadcast'); return false;">Send a broadcast</a></li>
            <li><a href="Search/search.aspx">Search</a></li>
            <asp:PlaceHolder ID="phBooks" runat="server" />
            <asp:PlaceHolder ID="phDocs" runat="server" />
            <li><a href="Setting/UserProfile.aspx">Profile</a></li>
            <li><a href="Setting/User_Settings_ManagePassword.aspx">Change password</a></li>
            <li><a href="Setting/User_Settings_Delegation.aspx">Delegation</a></li>
            <li><a href="Setting/User_Setting_uRouteSetting.aspx">Routing</a></li>
        </ul>
    </form>
</body>
</html>
