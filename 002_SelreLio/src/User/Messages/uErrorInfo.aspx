<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="uErrorInfo.aspx.cs" Inherits="SelreLio.User.Messages.uErrorInfo" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Error</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lblTitle" runat="server" Font-Bold="true" Text="Error information" meta:resourcekey="lblTitleResource1" />
        <table>
            <tr><td><asp:Label ID="lblErrName" runat="server" Text="Result" meta:resourcekey="lblErrNameResource1" /></td><td><asp:Label ID="lblErrNameVal" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblErrDesc" runat="server" Text="Description" meta:resourcekey="lblErrDescResource1" /></td><td><asp:Label ID="lblErrDescVal" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblType" runat="server" Text="Type" meta:resourcekey="lblTypeResource1" /></td><td><asp:Label ID="lblTypeVal" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblErrContext" runat="server" Text="Context" meta:resourcekey="lblErrContextResource1" /></td><td><asp:Label ID="lblErrContextVal" runat="server" /></td></tr>
        </table>
    </form>
</body>
</html>
