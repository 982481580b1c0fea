<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="SelreLio.Login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Sign in</title>
</head>
<body>
    <form id="form1" runat="server" defaultbutton="btnLogin">
        <h1>Sign in</h1>
        <asp:Label ID="lblMessage" runat="server" CssClass="error" EnableViewState="false" />
        <asp:ValidationSummary ID="vsLogin" runat="server" />
        <p>
            <asp:Label ID="lblUserName" runat="server" AssociatedControlID="txtUserName" Text="User name" />
            <asp:TextBox ID="txtUserName" runat="server" />
            <asp:RequiredFieldValidator ID="rfvUserName" runat="server" ControlToValidate="txtUserName" ErrorMessage="User name is required." Text="*" />
        </p>
        <p>
            <asp:Label ID="lblPassword" runat="server" AssociatedControlID="txtPassword" Text="Password" />
            <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="rfvPassword" runat="server" ControlToValidate="txtPassword" ErrorMessage="Password is required." Text="*" />
        </p>
        <asp:Button ID="btnLogin" runat="server" Text="Sign in" OnClick="btnLogin_Click" />
    </form>
</body>
</html>
