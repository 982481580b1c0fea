<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="BarcodeDisplay.ascx.cs" Inherits="WelsaRix.Web.Common.UserControl.BarcodeDisplay" %>
<asp:Panel ID="pnlBarcode" runat="server" />
