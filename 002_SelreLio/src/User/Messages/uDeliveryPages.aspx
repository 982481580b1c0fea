<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="uDeliveryPages.aspx.cs" Inherits="SelreLio.User.Messages.uDeliveryPages" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Download</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
