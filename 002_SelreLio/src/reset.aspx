<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="reset.aspx.cs" Inherits="reset" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Reset password</title>
</head>
<body>
    <form id="frmReset" runat="server">
        <h1>Reset password</h1>
        <asp:Panel ID="pnlData" runat="server" />
    </form>
</body>
</html>
