<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="uMessageDetail.aspx.cs" Inherits="SelreLio.User.Messages.uMessageDetail" %>
<%@ Register TagPrefix="uc" TagName="MessageDetail" Src="~/WelsaRix/Web/Common/UserControl/MessageDetail.ascx" %>
<%@ Register TagPrefix="uc" TagName="TransactDetail" Src="~/WelsaRix/Web/Common/UserControl/TransactDetail.ascx" %>
<%@ Register TagPrefix="uc" TagName="TransmitDetail" Src="~/WelsaRix/Web/Common/UserControl/TransmitDetail.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Details</title>
</head>
<body>
    <form id="frmMsgDetail" runat="server">
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <asp:Panel ID="panelContent" runat="server">
            <uc:MessageDetail ID="MessageDetail" runat="server" Visible="false" />
            <uc:TransactDetail ID="TransactDetail" runat="server" Visible="false" />
            <uc:TransmitDetail ID="TransmitDetail" runat="server" Visible="false" />
        </asp:Panel>
    </form>
</body>
</html>
