<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="aReadExtSource.aspx.cs" Inherits="SelreLio.Admin.DmnMgnt.aReadExtSource" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Data read from the external source</title>
</head>
<body>
    <form id="frmRImptCnt" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server" />
        <fx:FXGrid ID="grdResult" runat="server" AutoGenerateColumns="true" AllowPaging="true"
            OnNeedDataSource="grdResult_NeedDataSource" />
    </form>
</body>
</html>
