<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="aResultImportUser.aspx.cs" Inherits="SelreLio.Admin.Utilities.aResultImportUser" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Import result</title>
</head>
<body>
    <form id="frmRImptUsr" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server" />
        <fx:FXGrid ID="grdResult" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnNeedDataSource="grdResult_NeedDataSource">
            <MasterTableView>
                <Columns>
                    <telerik:GridBoundColumn UniqueName="xLine" DataField="xLine" HeaderText="Line" meta:resourcekey="xLineResource1" />
                    <telerik:GridBoundColumn UniqueName="xName" DataField="xName" HeaderText="Name" meta:resourcekey="xNameResource1" />
                    <telerik:GridBoundColumn UniqueName="xResult" DataField="xResult" HeaderText="Result" meta:resourcekey="xResultResource1" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
    </form>
</body>
</html>
