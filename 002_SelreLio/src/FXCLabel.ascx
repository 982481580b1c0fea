<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="FXCLabel.ascx.cs" Inherits="FXCLabel" %>
<telerik:RadScriptBlock ID="srcBlock" runat="server"></telerik:RadScriptBlock>
<div id="divLabel" runat="server" style="display: none">
    <asp:Label ID="lblResult" runat="server" />
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
</div>
