<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_GlobalSetting_ServerSettingForm.aspx.cs" Inherits="SelreLio.Admin.GlobalSetting.Admin_GlobalSetting_ServerSettingForm" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Server settings</title>
</head>
<body>
    <form id="frmSvrSett" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnHdrServerSett" Value="0" runat="server" Text="Server settings" Enabled="false" meta:resourcekey="tlbbtnHdrServerSettResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSaveAll" Value="2" runat="server" Text="Save for all domains" meta:resourcekey="tlbbtnSaveAllResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <table>
            <tr>
                <td><asp:Label ID="lblDomain" runat="server" Font-Bold="true" Text="Domain:" meta:resourcekey="lblDomainResource1" /></td>
                <td>
                    <telerik:RadComboBox ID="ddlDomain" runat="server" Width="250px">
                        <ItemTemplate>
                            <telerik:RadTreeView ID="tvDomain" runat="server" OnNodeClick="tvDomain_NodeClick" />
                        </ItemTemplate>
                        <Items>
                            <telerik:RadComboBoxItem Text="" />
                        </Items>
                    </telerik:RadComboBox>
                </td>
            </tr>
        </table>
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgNetwork" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblNetIden" runat="server" Font-Bold="true" Text="Network identification" meta:resourcekey="lblNetIdenResource1" /></td>
                    <td>
                        <telerik:RadButton ID="btnKeepLocal" runat="server" ToggleType="CheckBox" Checked="true" Enabled="false" AutoPostBack="false"
                            Text="Checked: inherited from the parent domain" meta:resourcekey="btnKeepLocalResource1" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblServer" runat="server" Text="Fax server address (used in links):" meta:resourcekey="lblServerResource1" /></td>
                    <td><telerik:RadTextBox ID="txtServer" runat="server" Width="250px" MaxLength="255" /></td>
                    <td><asp:CheckBox ID="chkServer" runat="server" Text="Inherit from parent" meta:resourcekey="chkServerResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblPort" runat="server" Text="Port:" meta:resourcekey="lblPortResource1" /></td>
                    <td><telerik:RadNumericTextBox ID="txtPort" runat="server" Width="100px" MinValue="1" MaxValue="65535" NumberFormat-DecimalDigits="0" /></td>
                    <td><asp:CheckBox ID="chkPort" runat="server" Text="Inherit from parent" meta:resourcekey="chkPortResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblHttpMode" runat="server" Text="HTTP mode:" meta:resourcekey="lblHttpModeResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlHttpMode" runat="server" Width="100px">
                            <Items>
                                <telerik:RadComboBoxItem Value="http" Text="HTTP" />
                                <telerik:RadComboBoxItem Value="https" Text="HTTPS" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                    <td><asp:CheckBox ID="chkHttpMode" runat="server" Text="Inherit from parent" meta:resourcekey="chkHttpModeResource1" /></td>
                </tr>
                <tr>
                    <td><asp:Image ID="imgNetwork2" runat="server" Visible="false" /></td>
                    <td colspan="3"><asp:Label ID="lblImgRdrSet" runat="server" Font-Bold="true" Text="Image rendering settings" meta:resourcekey="lblImgRdrSetResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblEmlAttFormat" runat="server" Text="E-mail attachment format:" meta:resourcekey="lblEmlAttFormatResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlEmlAttFormat" runat="server" Width="100px">
                            <Items>
                                <telerik:RadComboBoxItem Value="TIFF" Text="TIFF" />
                                <telerik:RadComboBoxItem Value="PDF" Text="PDF" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                    <td></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblOutputFile" runat="server" Text="Output file type:" meta:resourcekey="lblOutputFileResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlOutputFile" runat="server" Width="100px">
                            <Items>
                                <telerik:RadComboBoxItem Value="TIFF" Text="TIFF" />
                                <telerik:RadComboBoxItem Value="PDF" Text="PDF" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                    <td><asp:CheckBox ID="chkOutputFile" runat="server" Text="Inherit from parent" meta:resourcekey="chkOutputFileResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblPageType" runat="server" Text="Page type:" meta:resourcekey="lblPageTypeResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlPageType" runat="server" Width="100px" /></td>
                    <td><asp:CheckBox ID="chkPageType" runat="server" Text="Inherit from parent" meta:resourcekey="chkPageTypeResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblAllowOCR" runat="server" Text="Allow OCR:" meta:resourcekey="lblAllowOCRResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlAllowOCR" runat="server" Width="100px">
                            <Items>
                                <telerik:RadComboBoxItem Value="True" Text="Yes" />
                                <telerik:RadComboBoxItem Value="False" Text="No" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                    <td><asp:CheckBox ID="chkAllowOCR" runat="server" Text="Inherit from parent" meta:resourcekey="chkAllowOCRResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblOCRLang" runat="server" Text="OCR language:" meta:resourcekey="lblOCRLangResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlOcrLang" runat="server" Width="100px">
                            <Items>
                                <telerik:RadComboBoxItem Value="eng" Text="English" />
                                <telerik:RadComboBoxItem Value="deu" Text="German" />
                                <telerik:RadComboBoxItem Value="fra" Text="French" />
                                <telerik:RadComboBoxItem Value="spa" Text="Spanish" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                    <td><asp:CheckBox ID="chkOCRLang" runat="server" Text="Inherit from parent" meta:resourcekey="chkOCRLangResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblSkipBlank" runat="server" Text="Skip blank pages:" meta:resourcekey="lblSkipBlankResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlSkipBlank" runat="server" Width="100px">
                            <Items>
                                <telerik:RadComboBoxItem Value="True" Text="Yes" />
                                <telerik:RadComboBoxItem Value="False" Text="No" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                    <td><asp:CheckBox ID="chkSkipBlank" runat="server" Text="Inherit from parent" meta:resourcekey="chkSkipBlankResource1" /></td>
                </tr>
            </table>
        </asp:Panel>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
