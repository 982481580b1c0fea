<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="trackingKey.ascx.cs" Inherits="WelsaRix.Web.Common.UserControl.trackingKey" %>
<asp:Panel ID="pnlTrack" runat="server" />
<asp:HiddenField ID="hfFocusID" runat="server" />
