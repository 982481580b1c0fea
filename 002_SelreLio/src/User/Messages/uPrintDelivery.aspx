<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="uPrintDelivery.aspx.cs" Inherits="SelreLio.User.Messages.uPrintDelivery" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Print</title></head>
<body><form id="frmPrintDel" runat="server"></form></body>
</html>
