<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Queue.aspx.cs" Inherits="SelreLio.Admin.Services.Admin_Services_Queue" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta id="metaRefresh" runat="server" http-equiv="Cache-Control" content="no-cache" />
    <title>Message queue</title>
</head>
<body>
    <form id="frmQueue" runat="server">
        <asp:ScriptManager ID="AspScriptManager" runat="server" />
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                // A row's edit icon shows the message's details.
                function showWin(id) {
                    var oWnd = $find('<%= winDetail.ClientID %>');
                    oWnd.setUrl('../../User/Messages/uMessageDetail.aspx?id=' + id);
                    oWnd.show();
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnLabel" runat="server" Value="0" PostBack="false">
                    <ItemTemplate><asp:Label ID="lblMessage" runat="server" Font-Bold="true" /></ItemTemplate>
                </telerik:RadToolBarButton>
                <telerik:RadToolBarButton ID="tlbbtnMsgType" runat="server" Value="0" PostBack="false">
                    <ItemTemplate>
                        <telerik:RadComboBox ID="ddlMsgType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlMsgType_SelectedIndexChanged" Width="120px">
                            <Items>
                                <telerik:RadComboBoxItem Value="2" Text="Fax" Selected="true" meta:resourcekey="ddlMsgTypeFaxResource1" />
                                <telerik:RadComboBoxItem Value="1" Text="E-mail" meta:resourcekey="ddlMsgTypeEmailResource1" />
                            </Items>
                        </telerik:RadComboBox>
                    </ItemTemplate>
                </telerik:RadToolBarButton>
                <telerik:RadToolBarDropDown ID="tlbddlAction" runat="server" Text="Actions" meta:resourcekey="tlbddlActionResource1">
                    <Buttons>
                        <telerik:RadToolBarButton ID="tlbbtnPause" runat="server" Value="107" Text="Pause" meta:resourcekey="tlbbtnPauseResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnResume" runat="server" Value="108" Text="Resume" meta:resourcekey="tlbbtnResumeResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnCancel" runat="server" Value="106" Text="Cancel" meta:resourcekey="tlbbtnCancelResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnPurge" runat="server" Value="110" Text="Purge" meta:resourcekey="tlbbtnPurgeResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnReschedule" runat="server" Value="111" Text="Reschedule" meta:resourcekey="tlbbtnRescheduleResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnReset" runat="server" Value="112" Text="Reset" meta:resourcekey="tlbbtnResetResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnForceReschedule" runat="server" Value="113" Text="Force reschedule" meta:resourcekey="tlbbtnForceRescheduleResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnForceReset" runat="server" Value="114" Text="Force reset" meta:resourcekey="tlbbtnForceResetResource1" />
                    </Buttons>
                </telerik:RadToolBarDropDown>
                <telerik:RadToolBarButton ID="tlbbtnRefresh" runat="server" Value="3" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
                <telerik:RadToolBarSplitButton ID="tlbbtnRefreshInt" runat="server" Text="Auto refresh" meta:resourcekey="tlbbtnRefreshIntResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <fx:FXGrid ID="grdQueue" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdQueue_NeedDataSource" OnItemDataBound="grdQueue_ItemDataBound">
            <MasterTableView DataKeyNames="xmsgtransmitid">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="edit" ImageUrl="../../Images/check3.png" AlternateText="Details" />
                    <telerik:GridBoundColumn UniqueName="xmsgtransmitid" DataField="xmsgtransmitid" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xMessageID" DataField="xMessageID" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xMessageNo" DataField="xMessageNo" HeaderText="Message" meta:resourcekey="xMessageNoResource1" />
                    <telerik:GridBoundColumn UniqueName="xBatchNo" DataField="xBatchNo" HeaderText="Batch" meta:resourcekey="xBatchNoResource1" />
                    <telerik:GridBoundColumn UniqueName="xUserName" DataField="xUserName" HeaderText="Owner" meta:resourcekey="xUserNameResource1" />
                    <telerik:GridBoundColumn UniqueName="xAddress" DataField="xAddress" HeaderText="Address" meta:resourcekey="xAddressResource1" />
                    <telerik:GridBoundColumn UniqueName="xStatus" DataField="xStatus" HeaderText="Status" meta:resourcekey="xStatusResource1" />
                    <telerik:GridBoundColumn UniqueName="xPriority" DataField="xPriority" HeaderText="Priority" meta:resourcekey="xPriorityResource1" />
                    <telerik:GridBoundColumn UniqueName="xAttempts" DataField="xAttempts" HeaderText="Attempts" meta:resourcekey="xAttemptsResource1" />
                    <telerik:GridBoundColumn UniqueName="xCrDate" DataField="xCrDate" HeaderText="Created" meta:resourcekey="xCrDateResource1" />
                    <telerik:GridBoundColumn UniqueName="xScheduleDate" DataField="xScheduleDate" HeaderText="Scheduled" meta:resourcekey="xScheduleDateResource1" />
                    <telerik:GridBoundColumn UniqueName="xPortNo" DataField="xPortNo" HeaderText="Port" meta:resourcekey="xPortNoResource1" />
                    <telerik:GridBoundColumn UniqueName="xBoardID" DataField="xBoardID" HeaderText="Board" meta:resourcekey="xBoardIDResource1" />
                    <telerik:GridBoundColumn UniqueName="xServerIP" DataField="xServerIP" HeaderText="Server" meta:resourcekey="xServerIPResource1" />
                    <telerik:GridBoundColumn UniqueName="xAgentID" DataField="xAgentID" HeaderText="Agent" meta:resourcekey="xAgentIDResource1" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <asp:Label ID="lblNoRecords" runat="server" Visible="false" />
        <asp:Panel ID="pnlTimer" runat="server">
            <asp:Timer ID="tmRefresh" runat="server" Enabled="false" OnTick="tmRefresh_Tick" />
        </asp:Panel>
        <telerik:RadWindowManager ID="winMgr" runat="server" />
        <telerik:RadWindow ID="winDetail" runat="server" Modal="true" Width="700px" Height="500px" Title="Message" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
