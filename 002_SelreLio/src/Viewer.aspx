<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Viewer.aspx.cs" Inherits="Viewer" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Message</title>
</head>
<body>
    <form id="frmViewer" runat="server">
        <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    </form>
</body>
</html>
