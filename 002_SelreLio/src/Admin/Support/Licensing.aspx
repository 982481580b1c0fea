<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Licensing.aspx.cs" Inherits="SelreLio.Admin.Support.Licensing" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Licensing</title>
</head>
<body>
    <form id="frmLNR" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadToolBar ID="tldMenu" runat="server" Width="100%" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Image ID="imgLicense" runat="server" Visible="false" /> <asp:Label ID="lblInstlInfo" runat="server" Text="Installation" Font-Bold="true" meta:resourcekey="lblInstlInfoResource1" />
        <asp:Image ID="imgLicense2" runat="server" Visible="false" /> <asp:Label ID="lblModuleInfo" runat="server" Text="Modules" Font-Bold="true" meta:resourcekey="lblModuleInfoResource1" />
        <table>
                <tr><td><asp:Label ID="lblSrlType" runat="server" Text="Serial type" meta:resourcekey="lblSrlTypeResource1" /></td><td><telerik:RadTextBox ID="txtSrlType" runat="server" ReadOnly="true" Width="250px" /></td><td><asp:Label ID="lblFxcGW" runat="server" Text="Gateway" meta:resourcekey="lblFxcGWResource1" /></td><td><asp:Image ID="imgFxcGW" runat="server" ImageUrl="~/Images/delete3.png" /></td></tr>
                <tr><td><asp:Label ID="lblSrlNm" runat="server" Text="Serial name" meta:resourcekey="lblSrlNmResource1" /></td><td><telerik:RadTextBox ID="txtSrlNm" runat="server" ReadOnly="true" Width="250px" /></td><td><asp:Label ID="lblFxcBC" runat="server" Text="Barcode" meta:resourcekey="lblFxcBCResource1" /></td><td><asp:Image ID="imgFxcBC" runat="server" ImageUrl="~/Images/delete3.png" /></td></tr>
                <tr><td><asp:Label ID="lblInstlDt" runat="server" Text="Installed" meta:resourcekey="lblInstlDtResource1" /></td><td><telerik:RadTextBox ID="txtInstlDt" runat="server" ReadOnly="true" Width="250px" /></td><td><asp:Label ID="lblFxcMFP" runat="server" Text="Multifunction printers" meta:resourcekey="lblFxcMFPResource1" /></td><td><asp:Image ID="imgFxcMFP" runat="server" ImageUrl="~/Images/delete3.png" /></td></tr>
                <tr><td><asp:Label ID="lblSrlCode" runat="server" Text="Serial" meta:resourcekey="lblSrlCodeResource1" /></td><td><telerik:RadTextBox ID="txtSrlCode" runat="server" ReadOnly="true" Width="250px" /></td><td></td><td></td></tr>
        </table>
        <asp:Image ID="imgLicense3" runat="server" Visible="false" /> <asp:Label ID="lblFADetail" runat="server" Text="Fax agents" Font-Bold="true" meta:resourcekey="lblFADetailResource1" />
        <fx:FXGrid ID="grdLNR" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnNeedDataSource="grdLNR_NeedDataSource">
            <MasterTableView>
                <Columns>
                    <telerik:GridBoundColumn UniqueName="xServerName" DataField="xServerName" HeaderText="Fax agent" meta:resourcekey="xServerNameResource1" />
                    <telerik:GridBoundColumn UniqueName="xServerIP" DataField="xServerIP" HeaderText="Address" meta:resourcekey="xServerIPResource1" />
                    <telerik:GridBoundColumn UniqueName="xNumOfPorts" DataField="xNumOfPorts" HeaderText="Licensed ports" meta:resourcekey="xNumOfPortsResource1" />
                    <telerik:GridBoundColumn UniqueName="xPortCount" DataField="xPortCount" HeaderText="Ports" meta:resourcekey="xPortCountResource1" />
                    <telerik:GridBoundColumn UniqueName="xStatus" DataField="xStatus" HeaderText="Status" meta:resourcekey="xStatusResource1" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
    </form>
</body>
</html>
