<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RawFaxCustomRules.aspx.cs" Inherits="SelreLio.Admin.DmnSetting.RawFaxCustomRules" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>RAW fax custom dialing rules</title>
</head>
<body>
    <form id="frmRawFaxCustRl" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                var domainID = '<%= HttpUtility.JavaScriptStringEncode(Request.QueryString["did"] ?? string.Empty) %>';
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                // Called by the page after a save; "Save and close" (2) returns "notification;status;message" to the opener.
                function closeWin(val, msg, status) {
                    var oWnd = GetRadWindow();
                    if (val == '2' && oWnd) oWnd.close('notification;' + status + ';' + msg);
                }
                // Import (6) opens the import dialog; Export (7) downloads the rules as a text file.
                function tlbMenu2_ClientButtonClicking(sender, args) {
                    switch (args.get_item().get_value()) {
                        case '6':
                            args.set_cancel(true);
                            var oWnd = $find('<%= winRFCR.ClientID %>');
                            oWnd.setUrl('aImportDmnCustomRules.aspx?did=' + encodeURIComponent(domainID));
                            oWnd.show();
                            break;
                        case '7':
                            args.set_cancel(true);
                            window.location.href = 'aImportDR.aspx?did=' + encodeURIComponent(domainID);
                            break;
                    }
                }
                // The import dialog returns "notification;status;message"; closing it without a result still refreshes the list.
                function winRFCR_ClientClose(sender, args) {
                    var arg = args.get_argument();
                    $find('<%= ajxManager.ClientID %>').ajaxRequest(arg ? arg : 'notification;ok;');
                }
                // Set on the "move" cell of each rule: asks for the new sequence of that rule.
                function showDRMove(imgClientID, text, customID) {
                    document.getElementById('<%= hfCustomID.ClientID %>').value = customID;
                    document.getElementById('<%= lblDRTitle.ClientID %>').textContent = text;
                    document.getElementById('<%= txtMoveRule.ClientID %>').value = '';
                    var ttp = document.getElementById('<%= ttpMove.ClientID %>');
                    ttp.style.display = 'block';
                    if (ttp.scrollIntoView) ttp.scrollIntoView();
                }
                function hideDRMove() {
                    document.getElementById('<%= ttpMove.ClientID %>').style.display = 'none';
                    return false;
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSavenClose" Value="2" runat="server" Text="Save and close" meta:resourcekey="tlbbtnSavenCloseResource1" />
                <telerik:RadToolBarButton Value="0" runat="server" Text="tlbChk" CausesValidation="false">
                    <ItemTemplate>
                        <asp:CheckBox ID="chkInhrtDmnRls" runat="server" Text="Inherit the parent domain's rules" meta:resourcekey="chkInhrtDmnRlsResource1" />
                    </ItemTemplate>
                </telerik:RadToolBarButton>
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <telerik:RadToolBar ID="tlbMenu2" runat="server" OnButtonClick="tlbMenu2_ButtonClick" OnClientButtonClicking="tlbMenu2_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton runat="server" Text="txt1" CausesValidation="false">
                    <ItemTemplate>
                        <asp:Label ID="lblDialStr" runat="server" Text="Dial string:" meta:resourcekey="lblDialStrResource1" />
                        <telerik:RadTextBox ID="txtDialStr" runat="server" Width="150px" />
                        <asp:RequiredFieldValidator ID="rfvDialStr" runat="server" ControlToValidate="txtDialStr" ValidationGroup="add" Display="Dynamic"
                            ErrorMessage="Dial string is required." Text="*" meta:resourcekey="rfvDialStrResource1" />
                    </ItemTemplate>
                </telerik:RadToolBarButton>
                <telerik:RadToolBarButton runat="server" Text="ddl" CausesValidation="false">
                    <ItemTemplate>
                        <telerik:RadComboBox ID="ddlDialStr" runat="server" Width="120px">
                            <Items>
                                <telerik:RadComboBoxItem Value="r" Text="Replace with" />
                                <telerik:RadComboBoxItem Value="a" Text="Append" />
                            </Items>
                        </telerik:RadComboBox>
                    </ItemTemplate>
                </telerik:RadToolBarButton>
                <telerik:RadToolBarButton runat="server" Text="txt2" CausesValidation="false">
                    <ItemTemplate>
                        <telerik:RadTextBox ID="txtDialStr2" runat="server" Width="150px" />
                    </ItemTemplate>
                </telerik:RadToolBarButton>
                <telerik:RadToolBarButton ID="tlbbtnAdd" Value="5" runat="server" Text="Add" ValidationGroup="add" meta:resourcekey="tlbbtnAddResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRemove" Value="8" runat="server" Text="Remove" CausesValidation="false" meta:resourcekey="tlbbtnRemoveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnImport" Value="6" runat="server" Text="Import" CausesValidation="false" meta:resourcekey="tlbbtnImportResource1" />
                <telerik:RadToolBarButton ID="tlbbtnExport" Value="7" runat="server" Text="Export" CausesValidation="false" meta:resourcekey="tlbbtnExportResource1" />
            </Items>
        </telerik:RadToolBar>
        <fx:FXGrid ID="grdCustomDR" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdCustomDR_NeedDataSource" OnItemDataBound="grdCustomDR_ItemDataBound" OnItemCommand="grdCustomDR_ItemCommand">
            <MasterTableView DataKeyNames="xCustomID">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridBoundColumn UniqueName="xSeq" DataField="xSeq" HeaderText="Seq" />
                    <telerik:GridBoundColumn UniqueName="xCustomID" DataField="xCustomID" HeaderText="ID" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xDialString" DataField="xDialString" HeaderText="Dial string" />
                    <telerik:GridBoundColumn UniqueName="xReplaceWith" DataField="xReplaceWith" HeaderText="Replace with" />
                    <telerik:GridBoundColumn UniqueName="xAppendWith" DataField="xAppendWith" HeaderText="Append" />
                    <telerik:GridTemplateColumn UniqueName="active" HeaderText="Active">
                        <ItemTemplate>
                            <asp:CheckBox ID="chkActive" runat="server" AutoPostBack="true" OnCheckedChanged="chkActive_CheckedChanged"
                                Checked='<%# Convert.ToBoolean(Eval("xIsActive")) %>' />
                        </ItemTemplate>
                    </telerik:GridTemplateColumn>
                    <telerik:GridImageColumn UniqueName="move" HeaderText="Move" AlternateText="Move" />
                    <telerik:GridButtonColumn UniqueName="up" CommandName="Swap" CommandArgument="-1" Text="Up" />
                    <telerik:GridButtonColumn UniqueName="down" CommandName="Swap" CommandArgument="1" Text="Down" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadToolTip ID="ttpMove" runat="server">
            <asp:HiddenField ID="hfCustomID" runat="server" />
            <asp:Label ID="lblDRTitle" runat="server" />
            <br />
            <telerik:RadNumericTextBox ID="txtMoveRule" runat="server" Width="80px" MinValue="1" NumberFormat-DecimalDigits="0" />
            <asp:RangeValidator ID="rvMoveRule" runat="server" ControlToValidate="txtMoveRule" Type="Integer" ValidationGroup="move"
                MinimumValue="1" MaximumValue="1" Display="Dynamic" ErrorMessage="Out of range" />
            <telerik:RadButton ID="btnMoveRule" runat="server" Text="Move" OnClick="btnMoveRule_Click" ValidationGroup="move" meta:resourcekey="btnMoveRuleResource1" />
            <a href="#" onclick="return hideDRMove();"><asp:Label ID="lblCancelMove" runat="server" Text="Cancel" meta:resourcekey="lblCancelMoveResource1" /></a>
        </telerik:RadToolTip>
        <telerik:RadWindow ID="winRFCR" runat="server" Modal="true" Width="600px" Height="450px"
            OnClientClose="winRFCR_ClientClose" Title="Import custom dialing rules" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
