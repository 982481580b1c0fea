<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="MessageHistory.ascx.cs" Inherits="SelreLio.Common.UserControl.MessageHistory" %>
<asp:GridView ID="grd" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="grd_PageIndexChanging">
    <Columns>
        <asp:BoundField DataField="xDate" HeaderText="Date" meta:resourcekey="xDateResource1" />
        <asp:BoundField DataField="xEvent" HeaderText="Event" meta:resourcekey="xEventResource1" />
        <asp:BoundField DataField="xDetail" HeaderText="Detail" meta:resourcekey="xDetailResource1" />
    </Columns>
</asp:GridView>
