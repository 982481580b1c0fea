<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="MessageDetail.ascx.cs" Inherits="WelsaRix.Web.Common.UserControl.MessageDetail" %>
<%@ Register TagPrefix="uc" TagName="BarcodeDisplay" Src="~/WelsaRix/Web/Common/UserControl/BarcodeDisplay.ascx" %>
<telerik:RadScriptBlock ID="RadScriptBlock1" runat="server" />
<asp:Label ID="lblMsgDetailTitle" runat="server" Font-Bold="true" Text="Message" meta:resourcekey="lblMsgDetailTitleResource1" />
<table>
    <tr><td><asp:Label ID="lblMsgID" runat="server" Text="Message ID" meta:resourcekey="lblMsgIDResource1" /></td><td><telerik:RadTextBox ID="txtMsgID" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td><asp:Label ID="lblMsgNo" runat="server" Text="Message number" meta:resourcekey="lblMsgNoResource1" /></td><td><telerik:RadTextBox ID="txtMsgNo" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td><asp:Label ID="lblOwnerName" runat="server" Text="Owner" meta:resourcekey="lblOwnerNameResource1" /></td><td><telerik:RadTextBox ID="txtOwnerName" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td><asp:Label ID="lblOwnerDomain" runat="server" Text="Domain" meta:resourcekey="lblOwnerDomainResource1" /></td><td><telerik:RadTextBox ID="txtOwnerDomain" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr id="rowDelegatee" runat="server" style="display: none"><td><asp:Label ID="lblDelegatee" runat="server" Text="Sent by" meta:resourcekey="lblDelegateeResource1" /></td><td><telerik:RadTextBox ID="txtDelegatee" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td><asp:Label ID="lblMsgType" runat="server" Text="Type" meta:resourcekey="lblMsgTypeResource1" /></td><td><telerik:RadTextBox ID="txtMsgType" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td><asp:Label ID="lblSubject" runat="server" Text="Subject" meta:resourcekey="lblSubjectResource1" /></td><td><telerik:RadTextBox ID="txtSubject" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td><asp:Label ID="lblBillingCode" runat="server" Text="Billing code" meta:resourcekey="lblBillingCodeResource1" /></td><td><telerik:RadTextBox ID="txtBillingCode" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td><asp:Label ID="lblTracking" runat="server" Text="Tracking" meta:resourcekey="lblTrackingResource1" /></td><td><telerik:RadTextBox ID="txtTracking" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td><asp:Label ID="lblBarcodeInfo" runat="server" Text="Barcodes" meta:resourcekey="lblBarcodeInfoResource1" /></td><td><uc:BarcodeDisplay ID="BarcodeDisplay1" runat="server" /></td></tr>
    <tr><td><asp:Label ID="lblTotalDoc" runat="server" Text="Documents" meta:resourcekey="lblTotalDocResource1" /></td><td><telerik:RadTextBox ID="txtTotalDoc" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td><asp:Label ID="lblTotalTransact" runat="server" Text="Deliveries" meta:resourcekey="lblTotalTransactResource1" /></td><td><telerik:RadTextBox ID="txtTotalTransact" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td><asp:Label ID="lblTotalFail" runat="server" Text="Failed" meta:resourcekey="lblTotalFailResource1" /></td><td><telerik:RadTextBox ID="txtTotalFail" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td><asp:Label ID="lblTotalComplete" runat="server" Text="Completed" meta:resourcekey="lblTotalCompleteResource1" /></td><td><telerik:RadTextBox ID="txtTotalComplete" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td><asp:Label ID="lblProcCount" runat="server" Text="Transmissions" meta:resourcekey="lblProcCountResource1" /></td><td><telerik:RadTextBox ID="txtProcCount" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td><asp:Label ID="lblCrDate" runat="server" Text="Created" meta:resourcekey="lblCrDateResource1" /></td><td><telerik:RadTextBox ID="txtCrDate" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td><asp:Label ID="lblSchDate" runat="server" Text="Scheduled" meta:resourcekey="lblSchDateResource1" /></td><td><telerik:RadTextBox ID="txtSchDate" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td><asp:Label ID="lblCompDate" runat="server" Text="Completed on" meta:resourcekey="lblCompDateResource1" /></td><td><telerik:RadTextBox ID="txtCompDate" runat="server" ReadOnly="true" Width="300px" /></td></tr>
</table>
<asp:Button ID="btnViewTif" runat="server" Text="View TIFF" Visible="false" OnClick="btnViewTif_Click" meta:resourcekey="btnViewTifResource1" />
<asp:Button ID="btnViewPDF" runat="server" Text="View PDF" Visible="false" OnClick="btnViewPDF_Click" meta:resourcekey="btnViewPDFResource1" />
<telerik:RadGrid ID="grdDelgHist" runat="server" AutoGenerateColumns="false" OnNeedDataSource="grdDelgHist_NeedDataSource" OnItemDataBound="grdDelgHist_ItemDataBound">
    <MasterTableView>
        <Columns>
            <telerik:GridBoundColumn UniqueName="xActionID" DataField="xActionID" Display="false" />
            <telerik:GridBoundColumn UniqueName="xActionDesc" DataField="xActionDesc" Display="false" />
            <telerik:GridBoundColumn UniqueName="xActiontitle" DataField="xActiontitle" Display="false" />
            <telerik:GridBoundColumn UniqueName="xDelegatee" DataField="xDelegatee" HeaderText="Delegatee" meta:resourcekey="xDelegateeResource1" />
            <telerik:GridBoundColumn UniqueName="xTitle" DataField="xTitle" HeaderText="Action" meta:resourcekey="xTitleResource1" />
            <telerik:GridBoundColumn UniqueName="xDesc" DataField="xDesc" HeaderText="Description" meta:resourcekey="xDescResource1" />
            <telerik:GridBoundColumn UniqueName="xCrDate" DataField="xCrDate" HeaderText="Date" meta:resourcekey="xCrDateResource1" />
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
