<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OBVATROReport.aspx.cs" Inherits="OBVATROReport" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Outbound report</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadStyleSheetManager ID="RadStyleSheetManager1" runat="server" />
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <telerik:RadScriptBlock ID="scriptBlock" runat="server" />
        <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
    </form>
</body>
</html>
