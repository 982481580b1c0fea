<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="FXCNotification.ascx.cs" Inherits="FXCNotification" %>
<telerik:RadNotification ID="RN" runat="server" />
<telerik:RadNotification ID="RNOK" runat="server" />
