<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="User_Setting_uRouteSetting.aspx.cs" Inherits="SelreLio.User.Setting.uRouteSetting" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Routing</title>
</head>
<body>
    <form id="frmRouteSett" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <asp:Label ID="lblTitle" runat="server" Font-Bold="true" Text="Inbound routes to me" meta:resourcekey="lblTitleResource1" />
        <uc:FXCNotification ID="notification" runat="server" />
        <fx:FXGrid ID="grdRtSett" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnNeedDataSource="grdRtSett_NeedDataSource">
            <MasterTableView DataKeyNames="xIBRouteID">
                <Columns>
                    <telerik:GridBoundColumn UniqueName="xPriority" DataField="xPriority" HeaderText="Priority" />
                    <telerik:GridBoundColumn UniqueName="xRouteByString" DataField="xRouteByString" HeaderText="Route by" />
                    <telerik:GridBoundColumn UniqueName="xDestExpr" DataField="xDestExpr" HeaderText="To" />
                    <telerik:GridCheckBoxColumn UniqueName="xIsActive" DataField="xIsActive" HeaderText="Active" />
                    <telerik:GridBoundColumn UniqueName="xValidDay" DataField="xValidDay" HeaderText="Days" />
                    <telerik:GridBoundColumn UniqueName="xValidBeginTime" DataField="xValidBeginTime" HeaderText="From" />
                    <telerik:GridBoundColumn UniqueName="xValidEndTime" DataField="xValidEndTime" HeaderText="To time" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
    </form>
</body>
</html>
