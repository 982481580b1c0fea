<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="uApproval.aspx.cs" Inherits="SelreLio.User.Messages.uApproval" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Approval</title>
</head>
<body>
    <form id="frmApproval" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadSplitter ID="spt" runat="server" Orientation="Horizontal" Width="100%">
            <telerik:RadPane ID="paneTop" runat="server">
                <telerik:RadToolBar ID="tlbUnrouted" runat="server" Width="100%">
                    <Items>
                        <telerik:RadToolBarButton ID="tlbbtnApproval" runat="server" Text="Approval ({0})" PostBack="false" meta:resourcekey="tlbbtnApprovalResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnRefresh" runat="server" Value="3" Text="Refresh" meta:resourcekey="tlbbtnRefreshResource1" />
                        <telerik:RadToolBarSplitButton ID="tlbbtnInterval" runat="server" Text="Auto refresh" meta:resourcekey="tlbbtnIntervalResource1">
                            <Buttons>
                                <telerik:RadToolBarButton ID="tlbbtnNoAuto" runat="server" Value="0" Text="No automatic refresh" />
                                <telerik:RadToolBarButton ID="tlbbtn30sec" runat="server" Value="30" Text="30 seconds" />
                                <telerik:RadToolBarButton ID="tlbbtn1min" runat="server" Value="60" Text="1 minute" />
                                <telerik:RadToolBarButton ID="tlbbtn5min" runat="server" Value="300" Text="5 minutes" />
                                <telerik:RadToolBarButton ID="tlbbtn10min" runat="server" Value="600" Text="10 minutes" />
                            </Buttons>
                        </telerik:RadToolBarSplitButton>
                        <telerik:RadToolBarButton ID="tlbbtnDelete" runat="server" Value="101" Text="Delete" meta:resourcekey="tlbbtnDeleteResource1" />
                        <telerik:RadToolBarDropDown ID="tlbbtnPrint" runat="server" Text="Print" meta:resourcekey="tlbbtnPrintResource1">
                            <Buttons>
                                <telerik:RadToolBarButton ID="tlbbtnLocalPrinter" runat="server" Value="109" Text="Local printer" />
                                <telerik:RadToolBarButton ID="tlbbtnNetworkPrinter" runat="server" Value="110" Text="Network printer" />
                            </Buttons>
                        </telerik:RadToolBarDropDown>
                        <telerik:RadToolBarButton ID="tlbbtnApprove" runat="server" Value="112" Text="Approve" meta:resourcekey="tlbbtnApproveResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnDisapprove" runat="server" Value="113" Text="Disapprove" meta:resourcekey="tlbbtnDisapproveResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnSwitchToGrid" runat="server" Text="Switch to the list" NavigateUrl="uMsg.aspx?id=1011&amp;folder=Approval" meta:resourcekey="tlbbtnSwitchToGridResource1" />
                    </Items>
                </telerik:RadToolBar>
                <table>
                        <tr><td><asp:Label ID="lblRequestor" runat="server" Text="Requested by:" meta:resourcekey="lblRequestorResource1" /></td><td><telerik:RadTextBox ID="txtRequestor" runat="server" Width="200px" ReadOnly="true" /></td></tr>
                        <tr><td><asp:Label ID="lblStatus" runat="server" Text="Status:" meta:resourcekey="lblStatusResource1" /></td><td><telerik:RadTextBox ID="txtStatus" runat="server" Width="200px" ReadOnly="true" /></td></tr>
                        <tr><td><asp:Label ID="lblDesc" runat="server" Text="Description:" meta:resourcekey="lblDescResource1" /></td><td><telerik:RadTextBox ID="txtDescription" runat="server" Width="200px" ReadOnly="true" /></td></tr>
                        <tr><td><asp:Label ID="lblComment" runat="server" Text="Comment:" meta:resourcekey="lblCommentResource1" /></td><td><telerik:RadTextBox ID="txtComment" runat="server" Width="200px" TextMode="MultiLine" /></td></tr>
                </table>
                <telerik:RadListView ID="lstUsers" runat="server">
                    <ItemTemplate><div><%# Container.DataItem %></div></ItemTemplate>
                </telerik:RadListView>
                <asp:Label ID="lblNaviTitle" runat="server" meta:resourcekey="lblNaviTitleResource1" />
                <telerik:RadDataPager ID="pagerUnroutedMsg" runat="server" PagedControlID="lstUsers" />
            </telerik:RadPane>
            <telerik:RadPane ID="paneBottom" runat="server">
                <telerik:RadSplitter ID="sptBottom" runat="server" Width="100%">
                    <telerik:RadPane ID="paneLeft" runat="server">
                        <asp:Label ID="lblMsgInfo" runat="server" Font-Bold="true" Text="Message" meta:resourcekey="lblMsgInfoResource1" />
                        <table>
                        <tr><td><asp:Label ID="lblMsgNo" runat="server" Text="Message number:" meta:resourcekey="lblMsgNoResource1" /></td><td><telerik:RadTextBox ID="txtMsgNo" runat="server" Width="200px" ReadOnly="true" /></td></tr>
                        <tr><td><asp:Label ID="lblDateRecv" runat="server" Text="Received:" meta:resourcekey="lblDateRecvResource1" /></td><td><telerik:RadTextBox ID="txtDateRecv" runat="server" Width="200px" ReadOnly="true" /></td></tr>
                        <tr><td><asp:Label ID="lblRecipient" runat="server" Text="Recipient:" meta:resourcekey="lblRecipientResource1" /></td><td><telerik:RadTextBox ID="txtRecipient" runat="server" Width="200px" ReadOnly="true" /></td></tr>
                        <tr><td><asp:Label ID="lblPages" runat="server" Text="Pages:" meta:resourcekey="lblPagesResource1" /></td><td><telerik:RadTextBox ID="txtPageCount" runat="server" Width="200px" ReadOnly="true" /></td></tr>
                        <tr><td><asp:Label ID="lblFrom" runat="server" Text="From:" meta:resourcekey="lblFromResource1" /></td><td><telerik:RadTextBox ID="txtFrom" runat="server" Width="200px" ReadOnly="true" /></td></tr>
                        <tr><td><asp:Label ID="lblCSID" runat="server" Text="CSID:" meta:resourcekey="lblCSIDResource1" /></td><td><telerik:RadTextBox ID="txtCSID" runat="server" Width="200px" ReadOnly="true" /></td></tr>
                        <tr><td><asp:Label ID="lblSubject" runat="server" Text="Subject:" meta:resourcekey="lblSubjectResource1" /></td><td><telerik:RadTextBox ID="txtSubject" runat="server" Width="200px" ReadOnly="true" /></td></tr>
                        </table>
                    </telerik:RadPane>
                    <telerik:RadSplitBar ID="paneSplitBar" runat="server" />
                    <telerik:RadPane ID="paneRight" runat="server" />
                </telerik:RadSplitter>
            </telerik:RadPane>
        </telerik:RadSplitter>
    </form>
</body>
</html>
