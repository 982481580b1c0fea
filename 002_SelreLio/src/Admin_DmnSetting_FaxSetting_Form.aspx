<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_DmnSetting_FaxSetting_Form.aspx.cs" Inherits="SelreLio.Admin_DmnSetting_FaxSettingForm" %>
<%@ Register TagPrefix="cc1" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title></title>
    <script type="text/javascript">
        function tlbMenu_OnClientButtonClicking(sender, eventArgs) {
            var buttonValue = eventArgs.get_item().get_value();

            if (buttonValue == "3" || buttonValue == "4") {
                setValidationGroup();
            }
        }
        function setValidationGroup() {
            for (var i = 0; i < Page_ValidationSummaries.length; i++) {
                Page_ValidationSummaries[i].validationGroup = 'group';
            }
        }
        function setDisplayMode() {
            if (document.getElementById('<%= ddlDefaultFaxFormat.ClientID %>_Input').value == "EmailAddress") {
                document.getElementById('trDisplayMode').setAttribute("style", "display: inline; padding: 0 0 0 0;");
            }
            else {
                document.getElementById('trDisplayMode').setAttribute("style", "display: none; padding: 0 0 0 0;");
            }
        }
        function setVisible(chkbtn) {
            var idposition = chkbtn.id.lastIndexOf("_");
            var txtbxId = chkbtn.id.substring(0, idposition);
            if (chkbtn.checked) {
                document.getElementById(txtbxId).disabled = true;
                document.getElementById(txtbxId + "Panel").setAttribute("class", "rcbDisabled");
                $find(txtbxId).set_enabled(false);
                document.getElementById(txtbxId + "_btn").style.display = "none";
            }
            else {
                document.getElementById(txtbxId).disabled = false;
                document.getElementById(txtbxId + "Panel").setAttribute("class", "rcbEnabled");

                $find(txtbxId).set_enabled(true);

                document.getElementById(txtbxId + "_btn").style.display = "inline";
            }
        }

        function ShowUserSelection() {
            $find('<%=winUserSelection.ClientID %>').set_title("Select Unassigned User");
            $find('<%=winUserSelection.ClientID %>').setUrl('../UserSelect.aspx');
            $find('<%=winUserSelection.ClientID %>').show();
        }

        function ShowCustomDR() {
            $find('<%=winCustomDR.ClientID %>').set_title("Define RAW Fax Dialling Rules");
            $find('<%=winCustomDR.ClientID %>').setUrl('Admin/DmnSetting/RawFaxCustomRules.aspx?did=' + $find('tvDomain').get_selectedNode().get_value());
            $find('<%=winCustomDR.ClientID %>').show();
        }
    </script>
</head>
<body>
    <form id="frmFaxSett" class="AdminForm" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" AsyncPostBackTimeout="600"></telerik:RadScriptManager>
    <telerik:RadStyleSheetManager id="StyleSheetManager" runat="server" />
        <telerik:RadToolBar ID="tlbMenu" runat="server" onButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_OnClientButtonClicking" Width="100%">
                <Items>
                    <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" meta:resourcekey="tlbbtnSaveResource1" Text="Save"
                        ImageUrl="../App_Themes/Default/Icons/save.png">
                    </telerik:RadToolBarButton>
                    <telerik:RadToolBarButton ID="tlbbtnSaveAll" Value="2" runat="server" meta:resourcekey="tlbbtnSaveAllResource1" Text="Save For All"
                        ImageUrl="../App_Themes/Default/Icons/save-all.png">
                    </telerik:RadToolBarButton>
                </Items>
        </telerik:RadToolBar>
        <table id="tbl1" class="ToolTable">
            <tr valign="bottom">
                <td>
                    <asp:ValidationSummary ID="vs" ValidationGroup="group" ForeColor="#FF3300"
                        DisplayMode="BulletList" runat="server" meta:resourcekey="vsResource1" />
                </td>
            </tr>
            <tr valign="bottom">
                <td colspan="4">
                    <cc1:FXCNotification ID="notification" runat="server" />
                </td>
            </tr>
            <tr valign="bottom">
                <td>
                    <table>
                        <tr valign="bottom">
                            <td>
                                <asp:Image ID="imgDmn" SkinID="imgDmn" runat="server" />
                            </td>
                            <td>
                                <asp:Label ID="lblDomain" Font-Bold="True" runat="server" Text="Domain:" 
                                    meta:resourcekey="lblDomainResource1" />
                            </td>
                            <td>
                                <telerik:RadComboBox ID="ddlDomain" runat="server" AutoPostBack="True" Width="200px" 
                                    AllowCustomText="True" MarkFirstMatch="True" EnableScreenBoundaryDetection="False" 
                                    meta:resourcekey="ddlDomainResource1" >
                                    <CollapseAnimation Type="none" />
                                    <ItemTemplate>
                                        <telerik:RadTreeView DataFieldID="ObjectID" DataFieldParentID="ParentID" DataTextField="Name"
                                            DataValueField="ObjectID" DataNavigateUrlField="Url" runat="server" OnNodeClick="tvDomain_NodeClick"
                                            OnClientNodeClicking="OnfolderNodeClicking" ClientIDMode="Static" ID="tvDomain">
                                        </telerik:RadTreeView>
                                    </ItemTemplate>
                                    <Items>
                                        <telerik:RadComboBoxItem Text="" />
                                    </Items>
                                </telerik:RadComboBox>
                                <%--Do not remove, <Items> purpose is to trick the combo box not to render its smart tag--%>
                            </td>
                        </tr>
                    </table>
                </td>
            </tr>
            <tr>
                <td colspan="4">
                    <asp:Panel ID="pnlData" runat="server">
                    <table>
                        <tr>                        
                            <td><asp:Image ID="imgDR" SkinID="imgGeneral" runat="server" /></td>
                            <td colspan="1"><asp:Label ID="lblDialRl" runat="server" Text="Dialing Rules" 
                                    Font-Bold="True" meta:resourcekey="lblDialRlResource1"></asp:Label>&nbsp;</td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <telerik:RadButton ID="btnKeepLocal" runat="server" Height="15px" Width="15px" 
                                    Checked="True" Enabled="False" ToggleType="CheckBox" 
                                    meta:resourcekey="btnKeepLocalResource1">
                                    <ToggleStates>
                                        <telerik:RadButtonToggleState Text="" />
                                        <telerik:RadButtonToggleState Text="" />
                                    </ToggleStates>
                                </telerik:RadButton>
                            </td>
                            <td>
                                <asp:Label ID="lblCountryCode" ToolTip="Dial Code for this Country"
                                    runat="server" Text="Country Code:" meta:resourcekey="lblCountryCodeResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <asp:RequiredFieldValidator ID="rfvCountryCode" ValidationGroup="group" 
                                    SetFocusOnError="True" CssClass="formulate" runat="server" 
                                    ErrorMessage="Country Code is required." 
                                    ControlToValidate="txtCountryCode" Display="Dynamic" 
                                    meta:resourcekey="rfvCountryCodeResource1">*</asp:RequiredFieldValidator>
                                <telerik:RadNumericTextBox Width="200px" MaxLength="20" ShowSpinButtons="True" ID="txtCountryCode" 
                                    runat="server" 
                                    MinValue="0" meta:resourcekey="txtCountryCodeResource1">
                                    <NumberFormat DecimalDigits="0" />
                                    <IncrementSettings Step="1" />
                                </telerik:RadNumericTextBox>
                                <asp:CheckBox ax:value="lts" ax:key="Inherit from parent" ax:confkey="lbl_inherit" ID="chkCountryCode" 
                                    runat="server" meta:resourcekey="chkCountryCodeResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblAreaCode" ToolTip="Dial code for this City/Area." runat="server" 
                                    Text="Area Code:" meta:resourcekey="lblAreaCodeResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadNumericTextBox Width="200px" ID="txtAreaCode" runat="server" 
                                    MinValue="0" meta:resourcekey="txtAreaCodeResource1">
                                    <NumberFormat DecimalDigits="0" />
                                    <IncrementSettings Step="1" />
                                </telerik:RadNumericTextBox>
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkAreaCode" 
                                    runat="server" meta:resourcekey="chkAreaCodeResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblDialPrefix" ToolTip="Prefix dialed for outbound fax." 
                                    runat="server" Text="Dial Prefix:" meta:resourcekey="lblDialPrefixResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadTextBox ID="txtDialPrefix" MaxLength="50" Width="200px" 
                                    runat="server" meta:resourcekey="txtDialPrefixResource1"/>&nbsp;
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkDialPrefix" 
                                    runat="server" meta:resourcekey="chkDialPrefixResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblDialPrefixRule" ToolTip="Rule to apply for adding the Dial Prefix"
                                    runat="server" Text="Dial Prefix Rule:" 
                                    meta:resourcekey="lblDialPrefixRuleResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadComboBox ID="ddlDialPrefixRule" Width="200px" runat="server" 
                                    Height="250px" EnableScreenBoundaryDetection="False" 
                                    meta:resourcekey="ddlDialPrefixRuleResource1">
                                    <CollapseAnimation Type="None" />
                                </telerik:RadComboBox>
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkDialPrefixRule" 
                                    runat="server" meta:resourcekey="chkDialPrefixRuleResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblDialSuffix" ToolTip="Suffix dailed for outbound fax." 
                                    runat="server" Text="Dial Suffix:" meta:resourcekey="lblDialSuffixResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadTextBox ID="txtDialSuffix" MaxLength="50" Width="200px" 
                                    runat="server" meta:resourcekey="txtDialSuffixResource1"/>&nbsp;
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkDialSuffix" 
                                    runat="server" meta:resourcekey="chkDialSuffixResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblDialSuffixRule" ToolTip="Rule to apply for adding the Dial Suffix"
                                    runat="server" Text="Dial Suffix Rule:" 
                                    meta:resourcekey="lblDialSuffixRuleResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadComboBox ID="ddlDialSuffixRule" Width="200px" runat="server" 
                                    Height="250px" EnableScreenBoundaryDetection="False" 
                                    meta:resourcekey="ddlDialSuffixRuleResource1">
                                    <CollapseAnimation Type="None" />
                                </telerik:RadComboBox>
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkDialSuffixRule" 
                                    runat="server" meta:resourcekey="chkDialSuffixRuleResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblRawFaxDialRule" ToolTip="Set how the system will apply RAW Fax 
		                                                            Dialing Rules discovered from rendering." 
                                    runat="server" Text="RAW Dialling Rule:" 
                                    meta:resourcekey="lblRawFaxDialRuleResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadComboBox ID="ddlRawFaxDialRule" Width="200px" runat="server" 
                                    Height="250px" EnableScreenBoundaryDetection="False" 
                                    meta:resourcekey="ddlRawFaxDialRuleResource1">
                                    <CollapseAnimation Type="None" />
                                </telerik:RadComboBox>
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkRawFaxDialRule" 
                                    runat="server" meta:resourcekey="chkRawFaxDialRuleResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>
                            </td>
                            <td>
                            </td>
                            <td>
                                <asp:HyperLink ID="hlRawFaxCustomDialRules" runat="server" NavigateUrl="javascript:ShowCustomDR()" 
                                    meta:resourcekey="hlRawFaxCustomDialRulesResource1">Define Custom Rules</asp:HyperLink>
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                        </tr>
                        <tr valign="bottom">
                            <td><asp:Image ID="imgFxSnd" SkinID="imgGeneral" runat="server" /></td>
                            <td colspan="1"><asp:Label ID="lblFaxSendSett" runat="server" Font-Bold="True" 
                                    Text="Fax Send Settings" meta:resourcekey="lblFaxSendSettResource1"></asp:Label></td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblLocalCSID" ToolTip="Local Fax Identifier (CSID)" runat="server" 
                                    Text="Local Fax Title:" meta:resourcekey="lblLocalCSIDResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadTextBox ID="txtLocalCSID" MaxLength="50" Width="200px" 
                                    runat="server" meta:resourcekey="txtLocalCSIDResource1" />
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkLocalCSID" 
                                    runat="server" meta:resourcekey="chkLocalCSIDResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblLocalCallerID" ToolTip="Local Calling Line Identification (CLI)" 
                                    runat="server" Text="Local Caller ID:" 
                                    meta:resourcekey="lblLocalCallerIDResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadTextBox ID="txtLocalCallerID" MaxLength="50" Width="200px" 
                                    runat="server" meta:resourcekey="txtLocalCallerIDResource1" />
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkLocalCallerID" 
                                    runat="server" meta:resourcekey="chkLocalCallerIDResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td align="left">
                                <asp:Label ID="lblLocalNumber" ToolTip="Local Fax Number" runat="server" 
                                    Text="Local Fax Number:" meta:resourcekey="lblLocalNumberResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadTextBox ID="txtLocalNumber" MaxLength="50" Width="200px" 
                                    runat="server" meta:resourcekey="txtLocalNumberResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td align="left">
                                <asp:Label ID="lblDefaultFaxFormat" ToolTip="Default fax format of outbound recipient" 
                                    runat="server" Text="Default Fax Format:" 
                                    meta:resourcekey="lblDefaultFaxFormatResource1" />
                            </td>
                            <td>
                            </td>
                            <td valign="top">
                                <telerik:RadComboBox ID="ddlDefaultFaxFormat" Width="200px" runat="server" 
                                    onclientselectedindexchanged="setDisplayMode" 
                                    meta:resourcekey="ddlDefaultFaxFormatResource1">
                                    <Items>
                                        <telerik:RadComboBoxItem Value="FAC" 
                                            meta:resourcekey="RadComboBoxItemResource1" />
                                        <telerik:RadComboBoxItem Value="WINFAX" 
                                            meta:resourcekey="RadComboBoxItemResource2" />
                                        <telerik:RadComboBoxItem Value="EmailAddress" 
                                            meta:resourcekey="RadComboBoxItemResource3" />
                                    </Items>
                                    <CollapseAnimation Type="None" />
                                </telerik:RadComboBox>
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkDefaultFaxFormat" 
                                    runat="server" meta:resourcekey="chkDefaultFaxFormatResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblSendAttachEmail" ToolTip="Send fax attachment by Email" 
                                    runat="server" Text="Send Fax By Email:" 
                                    meta:resourcekey="lblSendAttachEmailResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadComboBox ID="ddlSendAttachEmail" Width="200px" runat="server" 
                                    Height="250px" EnableScreenBoundaryDetection="False" 
                                    meta:resourcekey="ddlSendAttachEmailResource1">
                                    <Items>
                                        <telerik:RadComboBoxItem Value="True" Text="Enable" 
                                            meta:resourcekey="RadComboBoxItemResource4" />
                                        <telerik:RadComboBoxItem Value="False" Text="Disable" 
                                            meta:resourcekey="RadComboBoxItemResource5" />
                                    </Items>
                                    <CollapseAnimation Type="None" />
                                </telerik:RadComboBox>
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkSendAttachEmail" 
                                    runat="server" meta:resourcekey="chkSendAttachEmailResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblSendAttachSizeEmail" ToolTip="Send email attachment if it is smaller than set" 
                                    runat="server" Text="Send FaxEmail < " 
                                    meta:resourcekey="lblSendAttachSizeEmailResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadComboBox ID="ddlSendAttachSizeEmail" Width="200px" runat="server" 
                                    Height="250px" EnableScreenBoundaryDetection="False" 
                                    meta:resourcekey="ddlSendAttachSizeEmailResource1">
                                    <CollapseAnimation Type="None" />
                                </telerik:RadComboBox>
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkSendAttachSizeEmail" 
                                    runat="server" meta:resourcekey="chkSendAttachSizeEmailResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblResolution" runat="server" Text="Fax Resolution:" 
                                    ToolTip="Set fax rendered resolution" meta:resourcekey="lblResolutionResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadComboBox ID="ddlResolution" Width="200px" runat="server" 
                                    Height="250px" EnableScreenBoundaryDetection="False" 
                                    meta:resourcekey="ddlResolutionResource1">
                                    <Items>
                                        <telerik:RadComboBoxItem runat="server" 
                                            meta:resourcekey="RadComboBoxItemResource6" />
                                    </Items>
                                    <CollapseAnimation Type="None" />
                                </telerik:RadComboBox>
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ID="chkResolution" 
                                    runat="server" meta:resourcekey="chkResolutionResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblFaxHeader" runat="server" 
                                    ToolTip="Set fax header to override default from setting or backup setting." 
                                    Text="Fax Header:" meta:resourcekey="lblFaxHeaderResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadTextBox ID="txtFaxHeader" MaxLength="50" Width="200px" 
                                    runat="server" meta:resourcekey="txtFaxHeaderResource1" />
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ID="chkFaxHeader" 
                                    runat="server" meta:resourcekey="chkFaxHeaderResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblExceedPgLimit" 
                                    ToolTip="Exceeding the limit will require user approval or indicate failed." 
                                    runat="server" Text="Send Page Limit:" 
                                    meta:resourcekey="lblExceedPgLimitResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadNumericTextBox Width="200px" ID="txtExceedPgLimit" runat="server" 
                                    MaxValue="999999999" MinValue="0" AllowRounding="True" Culture="sk-SK" 
                                    meta:resourcekey="txtExceedPgLimitResource1">
                                </telerik:RadNumericTextBox>
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkExceedPgLimit" 
                                    runat="server" meta:resourcekey="chkExceedPgLimitResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblXsactLimit" 
                                    ToolTip="Maximum number of transactions per hour among all users in this domain."
                                    runat="server" Text="Domain Transaction Limit:" 
                                    meta:resourcekey="lblXsactLimitResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadNumericTextBox Width="200px" ID="txtXsactLimit" runat="server" 
                                    MaxValue="2147483647" MinValue="0" AllowRounding="True" Culture="sk-SK" 
                                    meta:resourcekey="txtXsactLimitResource1">
                                </telerik:RadNumericTextBox>
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkXsactLimit"
                                    runat="server" meta:resourcekey="chkXsactLimitResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                        </tr>
                        <tr valign="bottom">
                            <td>
                                <asp:Image ID="imgFxRecv" SkinID="imgGeneral" runat="server" />
                            </td>
                            <td colspan="1">
                                <asp:Label ID="lblFaxRecvSett" runat="server" Font-Bold="True" 
                                    Text="Fax Receive Settings" meta:resourcekey="lblFaxRecvSettResource1"></asp:Label>
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblAllowPartial" ToolTip="Allow mailbox to keep partially received Fax" 
                                    runat="server" Text="Allow Partial Fax:" 
                                    meta:resourcekey="lblAllowPartialResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadComboBox ID="ddlAllowPartial" Width="200px" runat="server" 
                                    meta:resourcekey="ddlAllowPartialResource1">
                                    <Items>
                                        <telerik:RadComboBoxItem Value="True" Text="Allow" 
                                            meta:resourcekey="RadComboBoxItemResource7" />
                                        <telerik:RadComboBoxItem Value="False" Text="Not Allow" 
                                            meta:resourcekey="RadComboBoxItemResource8" />
                                    </Items>
                                    <CollapseAnimation Type="None" />
                                </telerik:RadComboBox>
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkAllowPartial" 
                                    runat="server" meta:resourcekey="chkAllowPartialResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblAttach" ToolTip="Forward Fax to user mailbox enable/Disable" 
                                    runat="server" Text="Forward Fax Enable:" 
                                    meta:resourcekey="lblAttachResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadComboBox ID="ddlAttach" Width="200px" runat="server" 
                                    meta:resourcekey="ddlAttachResource1">
                                    <Items>
                                        <telerik:RadComboBoxItem Value="True" Text="Enable" 
                                            meta:resourcekey="RadComboBoxItemResource9" />
                                        <telerik:RadComboBoxItem Value="False" Text="Disable" 
                                            meta:resourcekey="RadComboBoxItemResource10" />
                                    </Items>
                                    <CollapseAnimation Type="None" />
                                </telerik:RadComboBox>
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkAttach" 
                                    runat="server" meta:resourcekey="chkAttachResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblAttachMxSize" ToolTip="Forward email File only, No email body" 
                                    runat="server" Text="Forward Fax's Size < " 
                                    meta:resourcekey="lblAttachMxSizeResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadComboBox ID="ddlAttachMxSize" Width="200px" runat="server" 
                                    meta:resourcekey="ddlAttachMxSizeResource1">
                                    <CollapseAnimation Type="None" />
                                </telerik:RadComboBox>
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkAttachMxSize" 
                                    runat="server" meta:resourcekey="chkAttachMxSizeResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblUnassignedUser" ToolTip="Receive default account for unassigned or unexpected DNIS."
                                    runat="server" Text="Unassigned Fax DNIS:" 
                                    meta:resourcekey="lblUnassignedUserResource1" />
                            </td>
                            <td valign="top">
                            </td>
                            <td valign="top">
                                <asp:RequiredFieldValidator ID="rfvUnassignedUser" ValidationGroup="group" 
                                    SetFocusOnError="True" CssClass="formulate" ErrorMessage="Unassigned User is required." 
                                    ControlToValidate="txtUnassignedUser" Display="Dynamic" runat="server" 
                                    meta:resourcekey="rfvUnassignedUserResource1">*</asp:RequiredFieldValidator>
                                <telerik:RadTextBox ID="txtUnassignedUser" ReadOnly="True" 
                                    BackColor="WhiteSmoke" runat="server" Width="200px" 
                                    meta:resourcekey="txtUnassignedUserResource1">
                                    <ClientEvents OnIconClick="OnShowWindow" OnLoad="OnLoad" />
                                    <Icon PrimaryIconCssClass="rtbSearch" 
                                        meta:resourcekey="txtUnassignedUserResource1Icon" />
                                </telerik:RadTextBox>
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkUnassignedUser" 
                                    runat="server" meta:resourcekey="chkUnassignedUserResource1" />
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                        </tr>
                        <tr valign="bottom">
                            <td>
                                <asp:Image ID="imgDefCP" SkinID="imgGeneral" runat="server" />
                            </td>
                            <td colspan="1">
                                <asp:Label ID="lblDefaultSendAtt" runat="server" Font-Bold="True" 
                                    Text="Default Attributes" meta:resourcekey="lblDefaultSendAttResource1"></asp:Label>
                            </td>
                        </tr>
                        <tr valign="bottom">
                            <td>&nbsp;</td>
                            <td>
                                <asp:Label ID="lblDefaultCP" runat="server" 
                                    Text="Default Cover Page:" meta:resourcekey="lblDefaultCPResource1" />
                            </td>
                            <td>
                            </td>
                            <td>
                                <telerik:RadComboBox ID="ddlDefaultCP" Width="200px" runat="server" 
                                    Height="250px" EnableScreenBoundaryDetection="False" 
                                    meta:resourcekey="ddlDefaultCPResource1">
                                    <CollapseAnimation Type="None" />
                                </telerik:RadComboBox>
                                <asp:CheckBox ax:value="lts" ax:confkey="lbl_inherit" ax:key="Inherit from parent" ID="chkDefaultCP" 
                                    runat="server" meta:resourcekey="chkDefaultCPResource1" />
                            </td>
                        </tr>
                    </table>
                    </asp:Panel>
                </td>
            </tr>
        </table>
        <asp:HiddenField ID="hfUnassignedUser" runat="server" />
        <telerik:RadWindowManager ID="winMgr" runat="server" ShowContentDuringLoad="false" 
            Modal="true" OpenerElementID="btnSearch" VisibleStatusbar="false" 
            ReloadOnShow="True" EnableViewState="True" AutoSize="True" 
            meta:resourcekey="winMgrResource1">
            <Windows>
                <telerik:RadWindow Modal="True" AutoSize="True" ReloadOnShow="True" 
                    ShowContentDuringLoad="false" VisibleStatusbar="false" EnableViewState="true" 
                    ID="winUserSelection" runat="server" 
                    meta:resourcekey="winUserSelectionResource1" Title="Select Unassigned User">
                </telerik:RadWindow>
                <telerik:RadWindow Modal="True" ReloadOnShow="true" ShowContentDuringLoad="false" 
                    VisibleStatusbar="false" EnableViewState="true" ID="winCustomDR" Width="900" 
                    Height="600" runat="server" meta:resourcekey="winCustomDRResource1" 
                    Title="Define RAW Fax Dialling Rules">
                </telerik:RadWindow>
            </Windows>
        </telerik:RadWindowManager>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" 
            meta:resourcekey="ajxManagerResource1">
            <AjaxSettings>
                <telerik:AjaxSetting AjaxControlID="txtUnassignedUser">
                    <UpdatedControls>
                        <telerik:AjaxUpdatedControl ControlID="txtUnassignedUser" />
                        <telerik:AjaxUpdatedControl ControlID="hfUnassignedUser" />
                    </UpdatedControls>
                </telerik:AjaxSetting>
            </AjaxSettings>
        </telerik:RadAjaxManager>
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server" 
            meta:resourcekey="alpResource1">
            <asp:Image ID="imgLoad" runat="server" AlternateText="" 
                ImageUrl="Resources/Images/ajax-loader.gif" />

        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
