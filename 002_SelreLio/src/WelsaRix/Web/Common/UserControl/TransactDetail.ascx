<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="TransactDetail.ascx.cs" Inherits="WelsaRix.Web.Common.UserControl.TransactDetail" %>
<asp:DetailsView ID="dvDetail" runat="server" AutoGenerateRows="false" GridLines="None">
    <Fields>
        <asp:BoundField DataField="xName" HeaderText="Recipient" meta:resourcekey="xNameResource1" />
        <asp:BoundField DataField="xCompanyName" HeaderText="Company" meta:resourcekey="xCompanyNameResource1" />
        <asp:BoundField DataField="xAddress" HeaderText="Address" meta:resourcekey="xAddressResource1" />
        <asp:BoundField DataField="xStatus" HeaderText="Status" meta:resourcekey="xStatusResource1" />
        <asp:BoundField DataField="xCrDate" HeaderText="Created" meta:resourcekey="xCrDateResource1" />
        <asp:BoundField DataField="xAttempts" HeaderText="Attempts" meta:resourcekey="xAttemptsResource1" />
        <asp:BoundField DataField="xPageCountSent" HeaderText="Pages sent" meta:resourcekey="xPageCountSentResource1" />
    </Fields>
</asp:DetailsView>
