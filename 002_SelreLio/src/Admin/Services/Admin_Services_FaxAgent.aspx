<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_Services_FaxAgent.aspx.cs" Inherits="SelreLio.Admin.Services.Admin_Services_FaxAgent" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Fax agents</title>
</head>
<body>
    <form ID="frmFaxAgnt" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                // Set by the page's response scripts: the client IDs of the port grid's header checkboxes
                // (hdrSend, hdrReceive, hdrTone) and the comma separated client IDs of each column's row
                // checkboxes (send_id, receive_id, tone_id, with a trailing comma).
                var hdrSend, hdrReceive, hdrTone, send_id, receive_id, tone_id;
                var ddlFaxAgentID = '<%= tlbMenu.FindItemByValue("0").FindControl("ddlFaxAgent").ClientID %>';

                // The selected fax agent (the value of the agent combo in the top toolbar).
                function getAgentID() {
                    var combo = $find(ddlFaxAgentID);
                    return combo ? combo.get_value() : '';
                }
                // This page has no ajax request handler: data is read again through the Refresh button (value 3).
                function refreshPage() {
                    var tlb = $find('<%= tlbMenu.ClientID %>');
                    var btn = tlb ? tlb.findItemByValue('3') : null;
                    if (btn) btn.click();
                }
                // Remove (8) asks first.
                function tlbMenu_ClientButtonClicking(sender, args) {
                    if (args.get_item().get_value() == '8') {
                        var lbl = document.getElementById('<%= lblConfirmRemove.ClientID %>');
                        if (!window.confirm(lbl ? lbl.textContent : 'Remove the selected fax agent?')) args.set_cancel(true);
                    }
                }

                // ---- Port tab ----
                function idList(ids) {
                    var r = [];
                    if (!ids) return r;
                    var parts = ids.split(',');
                    for (var i = 0; i < parts.length; i++) if (parts[i]) r.push(parts[i]);
                    return r;
                }
                // Ticks a header checkbox when every checkbox of its column is ticked.
                function syncHeader(hdrID, ids) {
                    var hdr = hdrID ? document.getElementById(hdrID) : null;
                    if (!hdr) return;
                    var list = idList(ids), n = 0, all = true;
                    for (var i = 0; i < list.length; i++) {
                        var c = document.getElementById(list[i]);
                        if (!c) continue;
                        n++;
                        if (!c.checked) { all = false; break; }
                    }
                    hdr.checked = n > 0 && all;
                }
                function doSetHeaderCheck() {
                    syncHeader(hdrSend, send_id);
                    syncHeader(hdrReceive, receive_id);
                    syncHeader(hdrTone, tone_id);
                }
                // Queued by the page before the grid has handed over its IDs, so it runs once they are set.
                function SetHeaderCheck() {
                    setTimeout(doSetHeaderCheck, 0);
                }
                // A header checkbox ticks or clears its whole column.
                function checkColumn(hdrID, ids) {
                    var hdr = document.getElementById(hdrID);
                    if (!hdr) return;
                    var list = idList(ids);
                    for (var i = 0; i < list.length; i++) {
                        var c = document.getElementById(list[i]);
                        if (c && !c.disabled) c.checked = hdr.checked;
                    }
                }
                function inList(id, ids) {
                    var list = idList(ids);
                    for (var i = 0; i < list.length; i++) if (list[i] === id) return true;
                    return false;
                }
                document.addEventListener('change', function (ev) {
                    var t = ev.target;
                    if (!t || t.type !== 'checkbox' || !t.id) return;
                    if (t.id === hdrSend) checkColumn(hdrSend, send_id);
                    else if (t.id === hdrReceive) checkColumn(hdrReceive, receive_id);
                    else if (t.id === hdrTone) checkColumn(hdrTone, tone_id);
                    else if (inList(t.id, send_id) || inList(t.id, receive_id) || inList(t.id, tone_id)) doSetHeaderCheck();
                }, true);
                // A port's edit icon opens its configuration.
                function showWin(id) {
                    var oWnd = $find('<%= winFxAgnt.ClientID %>');
                    oWnd.setUrl('EditPortConfig.aspx?id=' + encodeURIComponent(id) + '&faid=' + encodeURIComponent(getAgentID()));
                    oWnd.show();
                }
                function winFxAgnt_ClientClose(sender, args) {
                    refreshPage();
                }

                // ---- Dial rules tab ----
                // Import opens the import dialog; Export downloads the agent's rules in a new window.
                function tlbAddRules_ClientButtonClicking(sender, args) {
                    switch (args.get_item().get_value()) {
                        case 'import':
                            args.set_cancel(true);
                            var oWnd = $find('<%= winDRImport.ClientID %>');
                            oWnd.setUrl('../Services/aImportAgentCustomRules.aspx?id=' + encodeURIComponent(getAgentID()));
                            oWnd.show();
                            break;
                        case 'export':
                            args.set_cancel(true);
                            window.open('../../Common/Dialog/ExportCustomDialingRule.aspx?aid=' + encodeURIComponent(getAgentID()), '_blank');
                            break;
                    }
                }
                function winDRImport_ClientClose(sender, args) {
                    refreshPage();
                }
                // Set on the "move" cell of each rule: asks, beside its image, for the new sequence of that rule.
                function showDRMove(imgClientID, text, customID) {
                    document.getElementById('<%= hfCustomID.ClientID %>').value = customID;
                    document.getElementById('<%= lblDRTitle.ClientID %>').textContent = text;
                    document.getElementById('<%= txtMoveRule.ClientID %>').value = '';
                    var ttp = document.getElementById('<%= ttpMove.ClientID %>');
                    var anchor = document.getElementById(imgClientID) || (window.event ? window.event.target : null);
                    ttp.style.display = 'block';
                    ttp.style.position = 'absolute';
                    ttp.style.zIndex = 1000;
                    ttp.style.background = '#fff';
                    ttp.style.border = '1px solid #999';
                    ttp.style.padding = '6px';
                    if (anchor && anchor.getBoundingClientRect) {
                        var r = anchor.getBoundingClientRect();
                        ttp.style.left = (r.right + (window.pageXOffset || 0) + 5) + 'px';
                        ttp.style.top = (r.top + (window.pageYOffset || 0)) + 'px';
                    }
                    else if (ttp.scrollIntoView) ttp.scrollIntoView();
                }
                function hideDRMove() {
                    document.getElementById('<%= ttpMove.ClientID %>').style.display = 'none';
                    return false;
                }

                // ---- Port group and licensed port tabs ----
                function listCount(id) {
                    var s = document.getElementById(id + '_select');
                    if (s) return s.options.length;
                    var lb = $find(id);
                    return lb && lb.get_items ? lb.get_items().get_count() : 0;
                }
                // A port group needs at least one port.
                function cvGrpPorts_ClientValidate(source, args) {
                    args.IsValid = listCount('<%= lbxGrpPorts.ClientID %>') > 0;
                }
                // No more licensed ports than the licence allows.
                function cvLicPorts_ClientValidate(source, args) {
                    var total = parseInt(document.getElementById('<%= hfTotalLic.ClientID %>').value, 10);
                    if (isNaN(total)) { args.IsValid = true; return; }
                    args.IsValid = listCount('<%= lbxLicensed.ClientID %>') <= total;
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton runat="server" Value="0" PostBack="false" CausesValidation="false">
                    <ItemTemplate>
                        <asp:Label ID="lblFaxAgent" runat="server" Text="Fax agent:" meta:resourcekey="lblFaxAgentResource1" />
                        <telerik:RadComboBox ID="ddlFaxAgent" runat="server" Width="250px" DataValueField="Key" DataTextField="Value"
                            AutoPostBack="true" OnSelectedIndexChanged="ddlFaxAgent_SelectedIndexChanged" />
                    </ItemTemplate>
                </telerik:RadToolBarButton>
                <telerik:RadToolBarButton ID="tlbbtnRefresh" runat="server" Value="3" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRemove" runat="server" Value="8" Text="Remove" CausesValidation="false" meta:resourcekey="tlbbtnRemoveResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:Label ID="lblConfirmRemove" runat="server" Style="display:none" Text="Remove the selected fax agent?" meta:resourcekey="lblConfirmRemoveResource1" />
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <telerik:RadTabStrip ID="tsFaxAgent" runat="server" MultiPageID="mpFaxAgents" SelectedIndex="0" OnTabClick="tsFaxAgent_TabClick">
            <Tabs>
                <telerik:RadTab ID="tbConfig" runat="server" Value="1" Text="General" Selected="true" meta:resourcekey="tbConfigResource1" />
                <telerik:RadTab ID="tbPort" runat="server" Value="2" Text="Ports" meta:resourcekey="tbPortResource1" />
                <telerik:RadTab ID="tbDialRl" runat="server" Value="3" Text="Dial rules" meta:resourcekey="tbDialRlResource1" />
                <telerik:RadTab ID="tbAgntMntr" runat="server" Value="4" Text="Port monitor" meta:resourcekey="tbAgntMntrResource1" />
                <telerik:RadTab ID="tbPortGrp" runat="server" Value="5" Text="Port groups" meta:resourcekey="tbPortGrpResource1" />
                <telerik:RadTab ID="tbLicPort" runat="server" Value="6" Text="Licensed ports" meta:resourcekey="tbLicPortResource1" />
                <telerik:RadTab ID="tbAgntGrp" runat="server" Value="7" Text="Agent group" meta:resourcekey="tbAgntGrpResource1" />
            </Tabs>
        </telerik:RadTabStrip>
        <asp:Panel ID="pnlData" runat="server">
            <telerik:RadMultiPage ID="mpFaxAgents" runat="server" SelectedIndex="0">
                <%-- General: the agent's server, driver and configuration --%>
                <telerik:RadPageView ID="pvConfig" runat="server">
                    <telerik:RadToolBar ID="tlbSaveAgentInfo" runat="server" OnButtonClick="tlbSaveAgentInfo_ButtonClick" Width="100%">
                        <Items>
                            <telerik:RadToolBarButton ID="tlbbtnSave" runat="server" Value="1" Text="Save" ValidationGroup="Config" meta:resourcekey="tlbbtnSaveResource1" />
                        </Items>
                    </telerik:RadToolBar>
                    <asp:ValidationSummary ID="vsConfig" runat="server" ForeColor="Red" ValidationGroup="Config" />
                    <asp:Panel ID="pnlCfg" runat="server">
                        <table>
                            <tr>
                                <td colspan="2"><asp:Label ID="lblAgntInfo" runat="server" Font-Bold="true" Text="Fax agent" meta:resourcekey="lblAgntInfoResource1" /></td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblFASvrNm" runat="server" Text="Server name:" meta:resourcekey="lblFASvrNmResource1" /></td>
                                <td><telerik:RadTextBox ID="txtFASvrNm" runat="server" Width="250px" ReadOnly="true" /></td>
                            </tr>
                            <tr>
                                <td>
                                    <asp:Label ID="lblFASvrIP" runat="server" Text="Server IP:" meta:resourcekey="lblFASvrIPResource1" />
                                    <asp:RegularExpressionValidator ID="regexIP" runat="server" ControlToValidate="txtFASvrIP" ValidationGroup="Config" Display="Dynamic"
                                        ValidationExpression="^((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9]?[0-9])\.){3}(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9]?[0-9])$"
                                        ErrorMessage="Enter a valid IP address (for example 192.168.0.1)." Text="*" meta:resourcekey="regexIPResource1" />
                                </td>
                                <td><telerik:RadTextBox ID="txtFASvrIP" runat="server" Width="250px" MaxLength="15" /></td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblFALbl" runat="server" Text="Label:" meta:resourcekey="lblFALblResource1" /></td>
                                <td><telerik:RadTextBox ID="txtFALbl" runat="server" Width="250px" /></td>
                            </tr>
                            <tr>
                                <td colspan="2"><asp:Label ID="lblDvrInfo" runat="server" Font-Bold="true" Text="Driver" meta:resourcekey="lblDvrInfoResource1" /></td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblFxDriver" runat="server" Text="Fax driver:" meta:resourcekey="lblFxDriverResource1" /></td>
                                <td><telerik:RadTextBox ID="txtFxDvr" runat="server" Width="250px" ReadOnly="true" /></td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblSvcPath" runat="server" Text="Service path:" meta:resourcekey="lblSvcPathResource1" /></td>
                                <td><telerik:RadTextBox ID="txtSvcPath" runat="server" Width="350px" ReadOnly="true" /></td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblCfgPath" runat="server" Text="Configuration path:" meta:resourcekey="lblCfgPathResource1" /></td>
                                <td><telerik:RadTextBox ID="txtCfgPath" runat="server" Width="350px" ReadOnly="true" /></td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblCtryCode" runat="server" Text="Country code:" meta:resourcekey="lblCtryCodeResource1" /></td>
                                <td><telerik:RadNumericTextBox ID="txtCtryCode" runat="server" Width="100px" MinValue="0" NumberFormat-DecimalDigits="0" NumberFormat-GroupSeparator="" /></td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblAreaCode" runat="server" Text="Area code:" meta:resourcekey="lblAreaCodeResource1" /></td>
                                <td><telerik:RadNumericTextBox ID="txtAreaCode" runat="server" Width="100px" MinValue="0" NumberFormat-DecimalDigits="0" NumberFormat-GroupSeparator="" /></td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblCurrStat" runat="server" Text="Current status:" meta:resourcekey="lblCurrStatResource1" /></td>
                                <td><telerik:RadTextBox ID="txtCurrStat" runat="server" Width="150px" ReadOnly="true" /></td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblTtlPort" runat="server" Text="Total ports:" meta:resourcekey="lblTtlPortResource1" /></td>
                                <td><telerik:RadTextBox ID="txtTtlPort" runat="server" Width="100px" ReadOnly="true" /></td>
                            </tr>
                            <tr>
                                <td colspan="2"><asp:Label ID="lblFxConfig" runat="server" Font-Bold="true" Text="Configuration" meta:resourcekey="lblFxConfigResource1" /></td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblFxNumPool" runat="server" Text="Fax number pooling:" meta:resourcekey="lblFxNumPoolResource1" /></td>
                                <td><asp:CheckBox ID="chkFxNumPool" runat="server" /></td>
                            </tr>
                        </table>
                    </asp:Panel>
                </telerik:RadPageView>
                <%-- Ports: send / receive / tone detect permission of each port --%>
                <telerik:RadPageView ID="pvPort" runat="server">
                    <telerik:RadToolBar ID="tlbSavePort" runat="server" OnButtonClick="tlbSavePort_ButtonClick" Width="100%">
                        <Items>
                            <telerik:RadToolBarButton runat="server" Value="0" PostBack="false" CausesValidation="false">
                                <ItemTemplate>
                                    <asp:Label ID="lblFAUtiliz" runat="server" Text="Utilization:" meta:resourcekey="lblFAUtilizResource1" />
                                    <telerik:RadTextBox ID="txtFAUtiliz" runat="server" Width="80px" ReadOnly="true" />
                                </ItemTemplate>
                            </telerik:RadToolBarButton>
                            <telerik:RadToolBarButton ID="tlbbtnSaveUtiliz" runat="server" Value="1" Text="Save" CausesValidation="false" meta:resourcekey="tlbbtnSaveUtilizResource1" />
                        </Items>
                    </telerik:RadToolBar>
                    <%-- The "edit" cell's first control must be the Image (ItemDataBound adds onclick="showWin(channel id)" to it),
                         so its template holds only the image, with no whitespace before it. --%>
                    <fx:FXGrid ID="grdFaxAgnt" runat="server" AutoGenerateColumns="false"
                        OnNeedDataSource="grdFaxAgnt_NeedDataSource" OnItemDataBound="grdFaxAgnt_ItemDataBound" OnItemCreated="grdFaxAgnt_ItemCreated">
                        <MasterTableView DataKeyNames="xChannelID">
                            <Columns>
                                <telerik:GridBoundColumn UniqueName="xChannelID" DataField="xChannelID" HeaderText="ID" Display="false" />
                                <telerik:GridBoundColumn UniqueName="xPortNo" DataField="xPortNo" HeaderText="Port" meta:resourcekey="grdFaxAgntxPortNoResource1" />
                                <telerik:GridBoundColumn UniqueName="xModuleNo" DataField="xModuleNo" HeaderText="Module" meta:resourcekey="grdFaxAgntxModuleNoResource1" />
                                <telerik:GridBoundColumn UniqueName="xEnabled" DataField="xEnabled" HeaderText="Enabled" meta:resourcekey="grdFaxAgntxEnabledResource1" />
                                <telerik:GridTemplateColumn UniqueName="xSendEnabled">
                                    <HeaderTemplate>
                                        <asp:CheckBox ID="chkHdrSendEnabled" runat="server" Text="Send" meta:resourcekey="chkHdrSendEnabledResource1" />
                                    </HeaderTemplate>
                                    <ItemTemplate>
                                        <asp:CheckBox ID="chkSendEnabled" runat="server" Checked='<%# Convert.ToBoolean(Eval("xSendEnabled")) %>' />
                                    </ItemTemplate>
                                </telerik:GridTemplateColumn>
                                <telerik:GridTemplateColumn UniqueName="xReceiveEnabled">
                                    <HeaderTemplate>
                                        <asp:CheckBox ID="chkHdrRecvEnabled" runat="server" Text="Receive" meta:resourcekey="chkHdrRecvEnabledResource1" />
                                    </HeaderTemplate>
                                    <ItemTemplate>
                                        <asp:CheckBox ID="chkRecvEnabled" runat="server" Checked='<%# Convert.ToBoolean(Eval("xReceiveEnabled")) %>' />
                                    </ItemTemplate>
                                </telerik:GridTemplateColumn>
                                <telerik:GridTemplateColumn UniqueName="xToneDetectEnabled">
                                    <HeaderTemplate>
                                        <asp:CheckBox ID="chkHdrToneDetectEnabled" runat="server" Text="Tone detect" meta:resourcekey="chkHdrToneDetectEnabledResource1" />
                                    </HeaderTemplate>
                                    <ItemTemplate>
                                        <asp:CheckBox ID="chkToneDetectEnabled" runat="server" Checked='<%# Convert.ToBoolean(Eval("xToneDetectEnabled")) %>' />
                                    </ItemTemplate>
                                </telerik:GridTemplateColumn>
                                <telerik:GridTemplateColumn UniqueName="edit" HeaderText="Edit" meta:resourcekey="grdFaxAgnteditResource1">
                                    <ItemTemplate><asp:Image ID="imgEditPort" runat="server" ImageUrl="~/Images/check3.png" AlternateText="Edit" ToolTip="Edit the port configuration" meta:resourcekey="imgEditPortResource1" /></ItemTemplate>
                                </telerik:GridTemplateColumn>
                            </Columns>
                        </MasterTableView>
                    </fx:FXGrid>
                </telerik:RadPageView>
                <%-- Dial rules: prefixes/suffixes and the agent's custom dialing rules --%>
                <telerik:RadPageView ID="pvDialRl" runat="server">
                    <telerik:RadToolBar ID="tlbSaveRules" runat="server" OnButtonClick="tlbSaveRules_ButtonClick" Width="100%">
                        <Items>
                            <telerik:RadToolBarButton ID="tlbbtnSavePreSuf" runat="server" Value="1" Text="Save" ValidationGroup="Prefix" meta:resourcekey="tlbbtnSavePreSufResource1" />
                        </Items>
                    </telerik:RadToolBar>
                    <asp:Panel ID="pnlRules" runat="server">
                        <table>
                            <tr>
                                <td><asp:Label ID="lblIntlDialPre" runat="server" Text="International dial prefix:" meta:resourcekey="lblIntlDialPreResource1" /></td>
                                <td><telerik:RadTextBox ID="txtIntlDialPre" runat="server" Width="150px" /></td>
                                <td><asp:Label ID="lblIntlDialSuf" runat="server" Text="International dial suffix:" meta:resourcekey="lblIntlDialSufResource1" /></td>
                                <td><telerik:RadTextBox ID="txtIntlDialSuf" runat="server" Width="150px" /></td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblDomDialPre" runat="server" Text="Domestic dial prefix:" meta:resourcekey="lblDomDialPreResource1" /></td>
                                <td><telerik:RadTextBox ID="txtDomDialPre" runat="server" Width="150px" /></td>
                                <td><asp:Label ID="lblDomDialSuf" runat="server" Text="Domestic dial suffix:" meta:resourcekey="lblDomDialSufResource1" /></td>
                                <td><telerik:RadTextBox ID="txtDomDialSuf" runat="server" Width="150px" /></td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblCustDialPre" runat="server" Text="Custom dial prefix:" meta:resourcekey="lblCustDialPreResource1" /></td>
                                <td><telerik:RadTextBox ID="txtCustDialPre" runat="server" Width="150px" /></td>
                                <td><asp:Label ID="lblCustDialSuf" runat="server" Text="Custom dial suffix:" meta:resourcekey="lblCustDialSufResource1" /></td>
                                <td><telerik:RadTextBox ID="txtCustDialSuf" runat="server" Width="150px" /></td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblRawDialPre" runat="server" Text="RAW fax dial prefix:" meta:resourcekey="lblRawDialPreResource1" /></td>
                                <td><telerik:RadTextBox ID="txtRawDialPre" runat="server" Width="150px" /></td>
                                <td><asp:Label ID="lblRawDialSuf" runat="server" Text="RAW fax dial suffix:" meta:resourcekey="lblRawDialSufResource1" /></td>
                                <td><telerik:RadTextBox ID="txtRawDialSuf" runat="server" Width="150px" /></td>
                            </tr>
                        </table>
                    </asp:Panel>
                    <asp:ValidationSummary ID="vsDialRules" runat="server" ForeColor="Red" ValidationGroup="Prefix" />
                    <telerik:RadToolBar ID="tlbAddRules" runat="server" OnButtonClick="tlbAddRules_ButtonClick" OnClientButtonClicking="tlbAddRules_ClientButtonClicking" Width="100%">
                        <Items>
                            <telerik:RadToolBarButton runat="server" Value="0" PostBack="false" CausesValidation="false">
                                <ItemTemplate>
                                    <asp:Label ID="lblDialStr" runat="server" Text="Dial string:" meta:resourcekey="lblDialStrResource1" />
                                    <telerik:RadTextBox ID="txtDialStr" runat="server" Width="150px" />
                                    <asp:RequiredFieldValidator ID="rfvDialStr" runat="server" ControlToValidate="txtDialStr" ValidationGroup="AddRule" Display="Dynamic"
                                        ErrorMessage="Dial string is required." Text="*" ForeColor="Red" meta:resourcekey="rfvDialStrResource1" />
                                    <telerik:RadComboBox ID="ddlCustDRType" runat="server" Width="120px">
                                        <Items>
                                            <telerik:RadComboBoxItem Value="r" Text="Replace with" Selected="true" meta:resourcekey="ddlCustDRTypeReplaceResource1" />
                                            <telerik:RadComboBoxItem Value="a" Text="Append" meta:resourcekey="ddlCustDRTypeAppendResource1" />
                                        </Items>
                                    </telerik:RadComboBox>
                                    <telerik:RadTextBox ID="txtCustDRValue" runat="server" Width="150px" />
                                </ItemTemplate>
                            </telerik:RadToolBarButton>
                            <telerik:RadToolBarButton ID="tlbbtnAdd" runat="server" Value="16" Text="Add" ValidationGroup="AddRule" meta:resourcekey="tlbbtnAddResource1" />
                            <telerik:RadToolBarButton ID="tlbbtnRemoveDR" runat="server" Value="8" Text="Remove" CausesValidation="false" meta:resourcekey="tlbbtnRemoveDRResource1" />
                            <telerik:RadToolBarButton runat="server" Value="import" Text="Import" PostBack="false" CausesValidation="false" meta:resourcekey="tlbbtnImportDRResource1" />
                            <telerik:RadToolBarButton runat="server" Value="export" Text="Export" PostBack="false" CausesValidation="false" meta:resourcekey="tlbbtnExportDRResource1" />
                        </Items>
                    </telerik:RadToolBar>
                    <fx:FXGrid ID="grdDR" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
                        OnNeedDataSource="grdDR_NeedDataSource" OnItemDataBound="grdDR_ItemDataBound" OnItemCommand="grdDR_ItemCommand">
                        <MasterTableView DataKeyNames="xCustomID">
                            <Columns>
                                <telerik:GridClientSelectColumn UniqueName="select" />
                                <telerik:GridBoundColumn UniqueName="xCustomID" DataField="xCustomID" HeaderText="ID" Display="false" />
                                <telerik:GridBoundColumn UniqueName="xSeq" DataField="xSeq" HeaderText="Seq" meta:resourcekey="grdDRxSeqResource1" />
                                <telerik:GridBoundColumn UniqueName="xDialString" DataField="xDialString" HeaderText="Dial string" meta:resourcekey="grdDRxDialStringResource1" />
                                <telerik:GridBoundColumn UniqueName="xReplaceWith" DataField="xReplaceWith" HeaderText="Replace with" meta:resourcekey="grdDRxReplaceWithResource1" />
                                <telerik:GridBoundColumn UniqueName="xAppendWith" DataField="xAppendWith" HeaderText="Append" meta:resourcekey="grdDRxAppendWithResource1" />
                                <telerik:GridTemplateColumn UniqueName="xIsActive" HeaderText="Active" meta:resourcekey="grdDRxIsActiveResource1">
                                    <ItemTemplate>
                                        <asp:CheckBox ID="chkIsActive" runat="server" AutoPostBack="true" OnCheckedChanged="chkIsActive_CheckedChanged"
                                            Checked='<%# Convert.ToBoolean(Eval("xIsActive")) %>' />
                                    </ItemTemplate>
                                </telerik:GridTemplateColumn>
                                <telerik:GridButtonColumn UniqueName="up" CommandName="-1" Text="Up" HeaderText="Up" meta:resourcekey="grdDRupResource1" />
                                <telerik:GridButtonColumn UniqueName="down" CommandName="1" Text="Down" HeaderText="Down" meta:resourcekey="grdDRdownResource1" />
                                <telerik:GridImageColumn UniqueName="Move" HeaderText="Move" AlternateText="Move" meta:resourcekey="grdDRMoveResource1" />
                            </Columns>
                        </MasterTableView>
                    </fx:FXGrid>
                    <%-- The move prompt: the button finds hfCustomID and txtMoveRule through its parent, so they stay direct children of the tooltip. --%>
                    <telerik:RadToolTip ID="ttpMove" runat="server" ManualClose="true" Title="Move dial rule" meta:resourcekey="ttpMoveResource1">
                        <asp:HiddenField ID="hfCustomID" runat="server" />
                        <asp:Label ID="lblDRTitle" runat="server" />
                        <br />
                        <asp:RangeValidator ID="rvMoveRule" runat="server" ControlToValidate="txtMoveRule" Type="Integer" ValidationGroup="Move"
                            MinimumValue="1" MaximumValue="1" Display="Dynamic" ForeColor="Red" ErrorMessage="Out of range" />
                        <telerik:RadNumericTextBox ID="txtMoveRule" runat="server" Width="80px" MinValue="1" NumberFormat-DecimalDigits="0" NumberFormat-GroupSeparator="" />
                        <telerik:RadButton ID="btnMoveRule" runat="server" Text="Move" OnClick="btnMoveRule_Click" ValidationGroup="Move" meta:resourcekey="btnMoveRuleResource1" />
                        <a href="#" onclick="return hideDRMove();"><asp:Label ID="lblCancelMove" runat="server" Text="Cancel" meta:resourcekey="lblCancelMoveResource1" /></a>
                    </telerik:RadToolTip>
                </telerik:RadPageView>
                <%-- Port monitor: the state of each port --%>
                <telerik:RadPageView ID="pvAgntMntr" runat="server">
                    <fx:FXGrid ID="grdAM" runat="server" AutoGenerateColumns="false" OnNeedDataSource="grdAM_NeedDataSource">
                        <MasterTableView DataKeyNames="xChannelID">
                            <Columns>
                                <telerik:GridBoundColumn UniqueName="xPortNo" DataField="xPortNo" HeaderText="Port" meta:resourcekey="grdAMxPortNoResource1" />
                                <telerik:GridBoundColumn UniqueName="xModuleNo" DataField="xModuleNo" HeaderText="Module" meta:resourcekey="grdAMxModuleNoResource1" />
                                <telerik:GridBoundColumn UniqueName="xStatus" DataField="xStatus" HeaderText="State" meta:resourcekey="grdAMxStatusResource1" />
                                <telerik:GridBoundColumn UniqueName="xEnabled" DataField="xEnabled" HeaderText="Enabled" meta:resourcekey="grdAMxEnabledResource1" />
                                <telerik:GridBoundColumn UniqueName="xSendEnabled" DataField="xSendEnabled" HeaderText="Send" meta:resourcekey="grdAMxSendEnabledResource1" />
                                <telerik:GridBoundColumn UniqueName="xReceiveEnabled" DataField="xReceiveEnabled" HeaderText="Receive" meta:resourcekey="grdAMxReceiveEnabledResource1" />
                                <telerik:GridBoundColumn UniqueName="xIsLicensed" DataField="xIsLicensed" HeaderText="Licensed" meta:resourcekey="grdAMxIsLicensedResource1" />
                            </Columns>
                        </MasterTableView>
                    </fx:FXGrid>
                </telerik:RadPageView>
                <%-- Port groups --%>
                <telerik:RadPageView ID="pvPortGrp" runat="server">
                    <telerik:RadToolBar ID="tlbPortGrp" runat="server" OnButtonClick="tlbPortGrp_ButtonClick" Width="100%">
                        <Items>
                            <telerik:RadToolBarButton ID="tlbbtnSavePG" runat="server" Value="1" Text="Save" ValidationGroup="PortGrp" meta:resourcekey="tlbbtnSavePGResource1" />
                            <telerik:RadToolBarButton ID="tlbbtnDeletePG" runat="server" Value="8" Text="Delete" CausesValidation="false" meta:resourcekey="tlbbtnDeletePGResource1" />
                            <telerik:RadToolBarButton ID="tlbbtnRefreshPG" runat="server" Value="3" Text="Clear" CausesValidation="false" meta:resourcekey="tlbbtnRefreshPGResource1" />
                        </Items>
                    </telerik:RadToolBar>
                    <asp:ValidationSummary ID="vsPortGrp" runat="server" ForeColor="Red" ValidationGroup="PortGrp" />
                    <asp:Panel ID="pnlPortGrp" runat="server">
                        <table>
                            <tr>
                                <td>
                                    <asp:Label ID="lblGrpName" runat="server" Text="Group name:" meta:resourcekey="lblGrpNameResource1" />
                                    <asp:RequiredFieldValidator ID="rfvGrpName" runat="server" ControlToValidate="txtGrpName" ValidationGroup="PortGrp" Display="Dynamic"
                                        ErrorMessage="Group name is required." Text="*" ForeColor="Red" meta:resourcekey="rfvGrpNameResource1" />
                                </td>
                                <td><telerik:RadTextBox ID="txtGrpName" runat="server" Width="250px" /></td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblGrpDesc" runat="server" Text="Description:" meta:resourcekey="lblGrpDescResource1" /></td>
                                <td><telerik:RadTextBox ID="txtGrpDesc" runat="server" Width="250px" /></td>
                            </tr>
                        </table>
                        <table>
                            <tr>
                                <td><asp:Label ID="lblUnassigned" runat="server" Text="Unassigned ports:" meta:resourcekey="lblUnassignedResource1" /></td>
                                <td>
                                    <asp:Label ID="lblGrpPorts" runat="server" Text="Ports in the group:" meta:resourcekey="lblGrpPortsResource1" />
                                    <asp:CustomValidator ID="cvGrpPorts" runat="server" ClientValidationFunction="cvGrpPorts_ClientValidate" ValidationGroup="PortGrp" Display="Dynamic"
                                        ErrorMessage="Add at least one port to the group." Text="*" ForeColor="Red" meta:resourcekey="cvGrpPortsResource1" />
                                </td>
                            </tr>
                            <tr>
                                <td>
                                    <telerik:RadListBox ID="lbxUnassigned" runat="server" Width="250px" Height="250px" SelectionMode="Multiple"
                                        DataValueField="Key" DataTextField="Value" AllowTransfer="true" TransferToID="lbxGrpPorts" AutoPostBackOnTransfer="true" />
                                </td>
                                <td>
                                    <telerik:RadListBox ID="lbxGrpPorts" runat="server" Width="250px" Height="250px" SelectionMode="Multiple"
                                        DataValueField="Key" DataTextField="Value" />
                                </td>
                            </tr>
                        </table>
                        <asp:HiddenField ID="hfChannelGrpID" runat="server" />
                    </asp:Panel>
                    <fx:FXGrid ID="grdPG" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
                        OnNeedDataSource="grdPG_NeedDataSource" OnItemCommand="grdPG_ItemCommand">
                        <MasterTableView DataKeyNames="xChannelGrpID">
                            <Columns>
                                <telerik:GridClientSelectColumn UniqueName="select" />
                                <telerik:GridBoundColumn UniqueName="xChannelGrpID" DataField="xChannelGrpID" HeaderText="ID" Display="false" />
                                <telerik:GridBoundColumn UniqueName="xChannelGrpName" DataField="xChannelGrpName" HeaderText="Name" meta:resourcekey="grdPGxChannelGrpNameResource1" />
                                <telerik:GridBoundColumn UniqueName="xChannelGrpDesc" DataField="xChannelGrpDesc" HeaderText="Description" meta:resourcekey="grdPGxChannelGrpDescResource1" />
                                <telerik:GridBoundColumn UniqueName="xPorts" DataField="xPorts" HeaderText="Ports" meta:resourcekey="grdPGxPortsResource1" />
                                <telerik:GridButtonColumn UniqueName="editPG" CommandName="1" Text="Edit" HeaderText="Edit" meta:resourcekey="grdPGeditPGResource1" />
                            </Columns>
                        </MasterTableView>
                    </fx:FXGrid>
                </telerik:RadPageView>
                <%-- Licensed ports --%>
                <telerik:RadPageView ID="pvLPort" runat="server">
                    <telerik:RadToolBar ID="tlbMenuLP" runat="server" OnButtonClick="tlbMenuLP_ButtonClick" Width="100%">
                        <Items>
                            <telerik:RadToolBarButton ID="tlbbtnSaveLP" runat="server" Value="1" Text="Save" ValidationGroup="Licensed" meta:resourcekey="tlbbtnSaveLPResource1" />
                            <telerik:RadToolBarButton ID="tlbbtnRefreshLP" runat="server" Value="3" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshLPResource1" />
                        </Items>
                    </telerik:RadToolBar>
                    <asp:ValidationSummary ID="vsLicensed" runat="server" ForeColor="Red" ValidationGroup="Licensed" />
                    <asp:Panel ID="pnlLicPort" runat="server">
                        <table>
                            <tr>
                                <td>
                                    <asp:Label ID="lblUnlicensePort" runat="server" Text="Unlicensed ports (licences left):" meta:resourcekey="lblUnlicensePortResource1" />
                                    <asp:Label ID="lblUnlicensed" runat="server" Font-Bold="true" />
                                    <asp:HiddenField ID="hfTotalLic" runat="server" />
                                </td>
                                <td>
                                    <asp:Label ID="lblLicensePort" runat="server" Text="Licensed ports:" meta:resourcekey="lblLicensePortResource1" />
                                    <asp:CustomValidator ID="cvLicPorts" runat="server" ClientValidationFunction="cvLicPorts_ClientValidate" ValidationGroup="Licensed" Display="Dynamic"
                                        ErrorMessage="More ports than are licensed." Text="*" ForeColor="Red" meta:resourcekey="cvLicPortsResource1" />
                                </td>
                            </tr>
                            <tr>
                                <td>
                                    <telerik:RadListBox ID="lbxUnlicensed" runat="server" Width="250px" Height="250px" SelectionMode="Multiple"
                                        DataValueField="Key" DataTextField="Value" AllowTransfer="true" TransferToID="lbxLicensed" AutoPostBackOnTransfer="true" />
                                </td>
                                <td>
                                    <telerik:RadListBox ID="lbxLicensed" runat="server" Width="250px" Height="250px" SelectionMode="Multiple"
                                        DataValueField="Key" DataTextField="Value" />
                                </td>
                            </tr>
                        </table>
                    </asp:Panel>
                </telerik:RadPageView>
                <%-- Agent group: the agents grouped with this one --%>
                <telerik:RadPageView ID="pvAgntGrp" runat="server">
                    <telerik:RadToolBar ID="tlbSaveAgntGrp" runat="server" OnButtonClick="tlbSaveAgntGrp_ButtonClick" Width="100%">
                        <Items>
                            <telerik:RadToolBarButton ID="tlbbtnSaveAgntGrp" runat="server" Value="1" Text="Save" CausesValidation="false" meta:resourcekey="tlbbtnSaveAgntGrpResource1" />
                        </Items>
                    </telerik:RadToolBar>
                    <asp:Panel ID="pnlAgntGrp" runat="server">
                        <asp:Label ID="lblAgntGrp" runat="server" Text="Fax agents in the same group as this agent:" meta:resourcekey="lblAgntGrpResource1" />
                        <br />
                        <telerik:RadListBox ID="lbxAgntGrp" runat="server" Width="300px" Height="250px" CheckBoxes="true"
                            DataValueField="AgentID" DataTextField="ServerName" />
                    </asp:Panel>
                </telerik:RadPageView>
            </telerik:RadMultiPage>
        </asp:Panel>
        <telerik:RadWindowManager ID="winMgr" runat="server" />
        <telerik:RadWindow ID="winFxAgnt" runat="server" Modal="true" Width="600px" Height="500px"
            OnClientClose="winFxAgnt_ClientClose" Title="Port configuration" meta:resourcekey="winFxAgntResource1" />
        <telerik:RadWindow ID="winDRImport" runat="server" Modal="true" Width="600px" Height="450px"
            OnClientClose="winDRImport_ClientClose" Title="Import custom dialing rules" meta:resourcekey="winDRImportResource1" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." meta:resourcekey="imgLoadResource1" />
        </telerik:RadAjaxLoadingPanel>
        <telerik:RadAjaxLoadingPanel ID="alp2" runat="server" />
    </form>
</body>
</html>
