<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_Utilities_ImportContacts.aspx.cs" Inherits="SelreLio.Admin.Utilities.Admin_Utilities_ImportContacts" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Import contacts</title>
</head>
<body>
    <form id="frmImptCnt" runat="server" enctype="multipart/form-data">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                // The import's result (kept in the session under key) in a window; the page forgets it when the window closes.
                function showResultWin(key) {
                    var w = $find('<%= winResult.ClientID %>');
                    w.setUrl('aResultImportContact.aspx?id=' + key);
                    w.add_close(function () { $find('<%= ajxManager.ClientID %>').ajaxRequest('CR' + key); });
                    w.show();
                }
                // Without a book given, the books of the user (the signed-in one, or the one picked with ?a=) are read once, when the page opens.
                window.addEventListener('load', function () {
                    var q = new URLSearchParams(window.location.search);
                    if (<%= IsPostBack ? "false" : "true" %> && !q.get('abid') && (!q.get('a') || document.getElementById('<%= hfFxcUsr.ClientID %>').value))
                        $find('<%= ajxManager.ClientID %>').ajaxRequest('US');
                });
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnImport" runat="server" Value="4" Text="Import" meta:resourcekey="tlbbtnImportResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" runat="server" Value="3" Text="Reset" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <asp:Image ID="imgDmn" runat="server" Visible="false" />
            <asp:Label ID="lblImptSpec" runat="server" Text="The file" meta:resourcekey="lblImptSpecResource1" />
            <table>
                <tr><td><asp:Label ID="lblFxcUsr" runat="server" Text="User" meta:resourcekey="lblFxcUsrResource1" /></td><td><telerik:RadTextBox ID="txtFxcUsr" runat="server" ReadOnly="true" /><asp:CustomValidator ID="cvFxcUsr" runat="server" Display="None" /></td></tr>
                <tr><td><asp:Label ID="lblImportFile" runat="server" Text="File" meta:resourcekey="lblImportFileResource1" /></td><td><asp:FileUpload ID="fuImportFile" runat="server" /><asp:CustomValidator ID="cvImportFile" runat="server" Display="None" ErrorMessage="Choose the file." meta:resourcekey="cvImportFileResource1" /></td></tr>
                <tr><td><asp:Label ID="lblHdrFormat" runat="server" Text="Columns" meta:resourcekey="lblHdrFormatResource1" /></td><td><telerik:RadComboBox ID="ddlHdrFormat" runat="server"><Items><telerik:RadComboBoxItem Value="1" Text="The default columns" /><telerik:RadComboBoxItem Value="0" Text="As a header file names them" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblCtrlFile" runat="server" Text="Header file" meta:resourcekey="lblCtrlFileResource1" /></td><td><asp:FileUpload ID="fuCtrlFile" runat="server" /><asp:CustomValidator ID="cvCtrlFile" runat="server" Display="None" ErrorMessage="Choose the header file." meta:resourcekey="cvCtrlFileResource1" /></td></tr>
                <tr><td><asp:Label ID="lblFileType" runat="server" Text="File type" meta:resourcekey="lblFileTypeResource1" /></td><td><telerik:RadComboBox ID="ddlFileType" runat="server"><Items><telerik:RadComboBoxItem Value="1" Text="Delimited text" /><telerik:RadComboBoxItem Value="2" Text="Table of a spreadsheet" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblHasHdr" runat="server" Text="First line is a header" meta:resourcekey="lblHasHdrResource1" /></td><td><telerik:RadComboBox ID="ddlHasHdr" runat="server"><Items><telerik:RadComboBoxItem Value="1" Text="Yes" /><telerik:RadComboBoxItem Value="0" Text="No" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblDeliFormat" runat="server" Text="Delimiter" meta:resourcekey="lblDeliFormatResource1" /></td><td><telerik:RadComboBox ID="ddlDeliFormat" runat="server"><Items><telerik:RadComboBoxItem Value="COMMA" Text="Comma" /><telerik:RadComboBoxItem Value="SEMICOLON" Text="Semicolon" /><telerik:RadComboBoxItem Value="TAB" Text="Tab" /><telerik:RadComboBoxItem Value="PIPE" Text="|" /><telerik:RadComboBoxItem Value="CUSTOM" Text="Other" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblCustFormat" runat="server" Text="Other delimiter" meta:resourcekey="lblCustFormatResource1" /></td><td><telerik:RadTextBox ID="txtCustFormat" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblTblNm" runat="server" Text="Table" meta:resourcekey="lblTblNmResource1" /></td><td><telerik:RadTextBox ID="txtTblNm" runat="server" /></td></tr>
            </table>
            <asp:Image ID="imgDeftSett" runat="server" Visible="false" />
            <asp:Label ID="lblDeftSett" runat="server" Text="Where the contacts go" meta:resourcekey="lblDeftSettResource1" />
            <table>
                <tr><td><asp:Label ID="lblAddrBook" runat="server" Text="Address book" meta:resourcekey="lblAddrBookResource1" /></td><td><telerik:RadComboBox ID="ddlAddrBook" runat="server" DataTextField="Value" DataValueField="Key" AllowCustomText="true" AutoPostBack="true" OnSelectedIndexChanged="ddlAddrBook_SelectedIndexChanged" /></td></tr>
                <tr><td><asp:Label ID="lblContactGrp" runat="server" Text="Contact group" meta:resourcekey="lblContactGrpResource1" /></td><td><telerik:RadComboBox ID="ddlContactGrp" runat="server" DataTextField="Value" DataValueField="Key" AllowCustomText="true" /></td></tr>
                <tr><td><asp:Label ID="lblCntGrpDesc" runat="server" Text="Group description" meta:resourcekey="lblCntGrpDescResource1" /></td><td><telerik:RadTextBox ID="txtCntGrpDesc" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblCntGrpViewOnly" runat="server" Text="Group members shown only in it" meta:resourcekey="lblCntGrpViewOnlyResource1" /></td><td><telerik:RadComboBox ID="ddlCntGrpViewOnly" runat="server"><Items><telerik:RadComboBoxItem Value="0" Text="No" /><telerik:RadComboBoxItem Value="1" Text="Yes" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblAttFormat" runat="server" Text="Attachment format" meta:resourcekey="lblAttFormatResource1" /></td><td><telerik:RadComboBox ID="ddlAttFormat" runat="server"><Items><telerik:RadComboBoxItem Value="TIFF" Text="TIFF" /><telerik:RadComboBoxItem Value="PDF" Text="PDF" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblPrefAddrType" runat="server" Text="Preferred address" meta:resourcekey="lblPrefAddrTypeResource1" /></td><td><telerik:RadComboBox ID="ddlPrefAddrType" runat="server" DataTextField="Value" DataValueField="Key" /></td></tr>
                <tr><td><asp:Label ID="lblVisibility" runat="server" Text="Visibility" meta:resourcekey="lblVisibilityResource1" /></td><td><telerik:RadComboBox ID="ddlVisibility" runat="server" DataTextField="Value" DataValueField="Key" /></td></tr>
                <tr><td><asp:CheckBox ID="chkMSS" runat="server" Text="Notify when sent" meta:resourcekey="chkMSSResource1" /></td><td><asp:CheckBox ID="chkMSF" runat="server" Text="Notify when failed" meta:resourcekey="chkMSFResource1" /></td></tr>
            </table>
        </asp:Panel>
        <asp:HiddenField ID="hfFxcUsr" runat="server" />
        <telerik:RadWindowManager ID="winMgr" runat="server" />
        <telerik:RadWindow ID="winUserSelection" runat="server" Modal="true" Width="600px" Height="400px" Title="User" />
        <telerik:RadWindow ID="winResult" runat="server" Modal="true" Width="600px" Height="400px" Title="Result" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
