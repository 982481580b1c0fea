<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_Utilities_ImportUsers.aspx.cs" Inherits="SelreLio.Admin.Utilities.Admin_Utilities_ImportUsers" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Import users</title>
</head>
<body>
    <form id="frmImptUsr" runat="server" enctype="multipart/form-data">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                // The import's result (kept in the session under key) in a window; the page forgets it when the window closes.
                function showResultWin(key) {
                    var w = $find('<%= winResult.ClientID %>');
                    w.setUrl('aResultImportUser.aspx?id=' + key);
                    w.add_close(function () { $find('<%= ajxManager.ClientID %>').ajaxRequest('CR' + key); });
                    w.show();
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnImport" runat="server" Value="1" Text="Import" meta:resourcekey="tlbbtnImportResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" runat="server" Value="3" Text="Reset" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <asp:Image ID="imgDmn" runat="server" Visible="false" />
            <asp:Label ID="lblImportSpec" runat="server" Text="The file" meta:resourcekey="lblImportSpecResource1" />
            <table>
                <tr><td><asp:Label ID="lblDomain" runat="server" Text="Domain" meta:resourcekey="lblDomainResource1" /></td><td><telerik:RadComboBox ID="ddlDomain" runat="server" Width="250px">
                        <ItemTemplate><telerik:RadTreeView ID="tvDomain" runat="server" OnNodeClick="tvDomain_NodeClick" /></ItemTemplate>
                        <Items><telerik:RadComboBoxItem Text="" /></Items>
                    </telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblImptFile" runat="server" Text="File" meta:resourcekey="lblImptFileResource1" /></td><td><asp:FileUpload ID="fuImptFile" runat="server" /><asp:CustomValidator ID="cvImptFile" runat="server" Display="None" ErrorMessage="Choose the file." meta:resourcekey="cvImptFileResource1" /></td></tr>
                <tr><td><asp:Label ID="lblHdrFormat" runat="server" Text="Columns" meta:resourcekey="lblHdrFormatResource1" /></td><td><telerik:RadComboBox ID="ddlHdrFormat" runat="server"><Items><telerik:RadComboBoxItem Value="1" Text="The default columns" /><telerik:RadComboBoxItem Value="0" Text="As a header file names them" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblCtrlFile" runat="server" Text="Header file" meta:resourcekey="lblCtrlFileResource1" /></td><td><asp:FileUpload ID="fuCtrlFile" runat="server" /><asp:CustomValidator ID="cvCtrlFile" runat="server" Display="None" ErrorMessage="Choose the header file." meta:resourcekey="cvCtrlFileResource1" /></td></tr>
                <tr><td><asp:Label ID="lblFileType" runat="server" Text="File type" meta:resourcekey="lblFileTypeResource1" /></td><td><telerik:RadComboBox ID="ddlFileType" runat="server"><Items><telerik:RadComboBoxItem Value="1" Text="Delimited text" /><telerik:RadComboBoxItem Value="2" Text="Table of a spreadsheet" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblHasHdr" runat="server" Text="First line is a header" meta:resourcekey="lblHasHdrResource1" /></td><td><telerik:RadComboBox ID="ddlHasHdr" runat="server"><Items><telerik:RadComboBoxItem Value="1" Text="Yes" /><telerik:RadComboBoxItem Value="0" Text="No" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblDeliFormat" runat="server" Text="Delimiter" meta:resourcekey="lblDeliFormatResource1" /></td><td><telerik:RadComboBox ID="ddlDeliFormat" runat="server"><Items><telerik:RadComboBoxItem Value="COMMA" Text="Comma" /><telerik:RadComboBoxItem Value="SEMICOLON" Text="Semicolon" /><telerik:RadComboBoxItem Value="TAB" Text="Tab" /><telerik:RadComboBoxItem Value="PIPE" Text="|" /><telerik:RadComboBoxItem Value="CUSTOM" Text="Other" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblCustDeliFormat" runat="server" Text="Other delimiter" meta:resourcekey="lblCustDeliFormatResource1" /></td><td><telerik:RadTextBox ID="txtCustDeliFormat" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblTblNm" runat="server" Text="Table" meta:resourcekey="lblTblNmResource1" /></td><td><telerik:RadTextBox ID="txtTblNm" runat="server" /></td></tr>
            </table>
            <asp:Image ID="imgDefSett" runat="server" Visible="false" />
            <asp:Label ID="lblDeftSett" runat="server" Text="Settings of the new users" meta:resourcekey="lblDeftSettResource1" />
            <table>
                <tr><td><asp:Label ID="lblUsrPwd" runat="server" Text="Password (when the file has none)" meta:resourcekey="lblUsrPwdResource1" /></td><td><telerik:RadTextBox ID="txtUsrPwd" runat="server" TextMode="Password" /><asp:CustomValidator ID="cvUsrPwd" runat="server" Display="None" /></td></tr>
                <tr><td><asp:Label ID="lblUsrRole" runat="server" Text="Role" meta:resourcekey="lblUsrRoleResource1" /></td><td><telerik:RadComboBox ID="ddlUsrRole" runat="server" DataTextField="Value" DataValueField="Key" /></td></tr>
                <tr><td><asp:Label ID="lblFAFormat" runat="server" Text="Attachment format" meta:resourcekey="lblFAFormatResource1" /></td><td><telerik:RadComboBox ID="ddlFAFormat" runat="server"><Items><telerik:RadComboBoxItem Value="TIFF" Text="TIFF" /><telerik:RadComboBoxItem Value="PDF" Text="PDF" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblPrefAddrType" runat="server" Text="Preferred address" meta:resourcekey="lblPrefAddrTypeResource1" /></td><td><telerik:RadComboBox ID="ddlPrefAddrType" runat="server" DataTextField="Value" DataValueField="Key" /></td></tr>
                <tr><td><asp:Label ID="lblNOR" runat="server" Text="Notify of received faxes" meta:resourcekey="lblNORResource1" /></td><td><telerik:RadComboBox ID="ddlNOR" runat="server"><Items><telerik:RadComboBoxItem Value="0" Text="No" /><telerik:RadComboBoxItem Value="1" Text="Yes" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblNOS" runat="server" Text="Notify of sent faxes" meta:resourcekey="lblNOSResource1" /></td><td><telerik:RadComboBox ID="ddlNOS" runat="server"><Items><telerik:RadComboBoxItem Value="0" Text="No" /><telerik:RadComboBoxItem Value="1" Text="Yes" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblExtAuth" runat="server" Text="Signs in through the directory" meta:resourcekey="lblExtAuthResource1" /></td><td><telerik:RadComboBox ID="ddlExtAuth" runat="server"><Items><telerik:RadComboBoxItem Value="0" Text="No" /><telerik:RadComboBoxItem Value="1" Text="Yes" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblRouteField" runat="server" Text="Inbound route from" meta:resourcekey="lblRouteFieldResource1" /></td><td><telerik:RadComboBox ID="ddlRouteField" runat="server"><Items><telerik:RadComboBoxItem Value="" Text="No route" /><telerik:RadComboBoxItem Value="FaxNumber" Text="Fax number" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblRoutePriority" runat="server" Text="Route priority" meta:resourcekey="lblRoutePriorityResource1" /></td><td><telerik:RadNumericTextBox ID="txtRoutePriority" runat="server" Value="20" NumberFormat-DecimalDigits="0" /></td></tr>
                <tr><td><asp:Label ID="lblPreAppendRoute" runat="server" Text="Route prefix" meta:resourcekey="lblPreAppendRouteResource1" /></td><td><telerik:RadTextBox ID="txtPreAppendRoute" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblRouteLen" runat="server" Text="Route digits (last)" meta:resourcekey="lblRouteLenResource1" /></td><td><telerik:RadNumericTextBox ID="txtRouteLen" runat="server" NumberFormat-DecimalDigits="0" /></td></tr>
            </table>
        </asp:Panel>
        <telerik:RadWindow ID="winResult" runat="server" Modal="true" Width="600px" Height="400px" Title="Result" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
