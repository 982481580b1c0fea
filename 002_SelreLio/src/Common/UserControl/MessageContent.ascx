<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="MessageContent.ascx.cs" Inherits="SelreLio.Common.UserControl.MessageContent" %>
<asp:GridView ID="grd" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="grd_PageIndexChanging">
    <Columns>
        <asp:BoundField DataField="xSeq" HeaderText="#" meta:resourcekey="xSeqResource1" />
        <asp:BoundField DataField="xDocName" HeaderText="Document" meta:resourcekey="xDocNameResource1" />
        <asp:BoundField DataField="xPageCount" HeaderText="Pages" meta:resourcekey="xPageCountResource1" />
    </Columns>
</asp:GridView>
