<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="TransmitDetail.ascx.cs" Inherits="WelsaRix.Web.Common.UserControl.TransmitDetail" %>
<asp:DetailsView ID="dvDetail" runat="server" AutoGenerateRows="false" GridLines="None">
    <Fields>
        <asp:BoundField DataField="xAddress" HeaderText="Address" meta:resourcekey="xAddressResource1" />
        <asp:BoundField DataField="xStatus" HeaderText="Status" meta:resourcekey="xStatusResource1" />
        <asp:BoundField DataField="xStartDate" HeaderText="Started" meta:resourcekey="xStartDateResource1" />
        <asp:BoundField DataField="xCompleteDate" HeaderText="Completed" meta:resourcekey="xCompleteDateResource1" />
        <asp:BoundField DataField="xPageCountSent" HeaderText="Pages sent" meta:resourcekey="xPageCountSentResource1" />
        <asp:BoundField DataField="xAgent" HeaderText="Fax agent" meta:resourcekey="xAgentResource1" />
        <asp:BoundField DataField="xPortNo" HeaderText="Port" meta:resourcekey="xPortNoResource1" />
        <asp:BoundField DataField="xErrorMsg" HeaderText="Error" meta:resourcekey="xErrorMsgResource1" />
    </Fields>
</asp:DetailsView>
<asp:HyperLink ID="lnkError" runat="server" Text="Error details" Visible="false" meta:resourcekey="lnkErrorResource1" />
