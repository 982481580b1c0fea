<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PrinterSetting.aspx.cs" Inherits="SelreLio.Admin.GlobalSetting.PrinterSetting" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Network printer</title>
</head>
<body>
    <form id="frmPrinterSettFrm" runat="server">
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                // Called by the page after a save: returns "notification;status;message" to the opener.
                function closeWin(msg, status) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('notification;' + status + ';' + msg);
                }
                function tvDomain_ClientNodeClicking(sender, args) {
                    var combo = $find('<%= ddlDomain.ClientID %>');
                    combo.set_text(args.get_node().get_text());
                    combo.hideDropDown();
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnTestPrint" Value="10" runat="server" Text="Test print" meta:resourcekey="tlbbtnTestPrintResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgMSvr" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblNetPrinter" runat="server" Font-Bold="true" Text="Network printer" meta:resourcekey="lblNetPrinterResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblDomain" runat="server" Text="Domain:" meta:resourcekey="lblDomainResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlDomain" runat="server" Width="250px">
                            <ItemTemplate>
                                <telerik:RadTreeView ID="tvDomain" runat="server" OnClientNodeClicking="tvDomain_ClientNodeClicking" />
                            </ItemTemplate>
                            <Items>
                                <telerik:RadComboBoxItem Text="" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblPrinterLbl" runat="server" Text="Label:" meta:resourcekey="lblPrinterLblResource1" />
                        <asp:RequiredFieldValidator ID="rfvPrinterLbl" runat="server" ControlToValidate="txtPrinterLbl" Display="Dynamic"
                            ErrorMessage="Label is required." Text="*" meta:resourcekey="rfvPrinterLblResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtPrinterLbl" runat="server" Width="250px" MaxLength="128" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblDesc" runat="server" Text="Description:" meta:resourcekey="lblDescResource1" /></td>
                    <td><telerik:RadTextBox ID="txtDesc" runat="server" Width="250px" MaxLength="512" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblVisibility" runat="server" Text="Visibility:" meta:resourcekey="lblVisibilityResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlVisibility" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblActv" runat="server" Text="Status:" meta:resourcekey="lblActvResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlActv" runat="server" Width="150px">
                            <Items>
                                <telerik:RadComboBoxItem Value="1" Text="Active" meta:resourcekey="ddlActvItem1Resource1" />
                                <telerik:RadComboBoxItem Value="0" Text="Inactive" meta:resourcekey="ddlActvItem0Resource1" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblServerNm" runat="server" Text="Print server:" meta:resourcekey="lblServerNmResource1" />
                        <asp:RequiredFieldValidator ID="rfvServerNm" runat="server" ControlToValidate="txtServerNm" Display="Dynamic"
                            ErrorMessage="Print server is required." Text="*" meta:resourcekey="rfvServerNmResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtServerNm" runat="server" Width="250px" MaxLength="128" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblPrinterNm" runat="server" Text="Printer share name:" meta:resourcekey="lblPrinterNmResource1" />
                        <asp:RequiredFieldValidator ID="rfvPrinterNm" runat="server" ControlToValidate="txtPrinterNm" Display="Dynamic"
                            ErrorMessage="Printer share name is required." Text="*" meta:resourcekey="rfvPrinterNmResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtPrinterNm" runat="server" Width="250px" MaxLength="128" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblPaperSize" runat="server" Text="Paper size:" meta:resourcekey="lblPaperSizeResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlPaperSize" runat="server" Width="150px" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblFontNm" runat="server" Text="Font:" meta:resourcekey="lblFontNmResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlFontNm" runat="server" Width="150px">
                            <Items>
                                <telerik:RadComboBoxItem Value="Arial" Text="Arial" />
                                <telerik:RadComboBoxItem Value="Courier New" Text="Courier New" />
                                <telerik:RadComboBoxItem Value="Times New Roman" Text="Times New Roman" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblFontSz" runat="server" Text="Font size:" meta:resourcekey="lblFontSzResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlFontSz" runat="server" Width="150px">
                            <Items>
                                <telerik:RadComboBoxItem Value="8" Text="8" />
                                <telerik:RadComboBoxItem Value="9" Text="9" />
                                <telerik:RadComboBoxItem Value="10" Text="10" Selected="true" />
                                <telerik:RadComboBoxItem Value="11" Text="11" />
                                <telerik:RadComboBoxItem Value="12" Text="12" />
                                <telerik:RadComboBoxItem Value="14" Text="14" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblFontWgt" runat="server" Text="Font weight:" meta:resourcekey="lblFontWgtResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlFontWgt" runat="server" Width="150px">
                            <Items>
                                <telerik:RadComboBoxItem Value="400" Text="Normal" meta:resourcekey="ddlFontWgtItem400Resource1" />
                                <telerik:RadComboBoxItem Value="700" Text="Bold" Selected="true" meta:resourcekey="ddlFontWgtItem700Resource1" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblAllowBannerPg" runat="server" Text="Print banner page:" meta:resourcekey="lblAllowBannerPgResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlAllowBanner" runat="server" Width="150px">
                            <Items>
                                <telerik:RadComboBoxItem Value="1" Text="Allow" meta:resourcekey="ddlAllowBannerItem1Resource1" />
                                <telerik:RadComboBoxItem Value="0" Text="Not allow" meta:resourcekey="ddlAllowBannerItem0Resource1" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblHMargin" runat="server" Text="Horizontal margin (inches):" meta:resourcekey="lblHMarginResource1" /></td>
                    <td><telerik:RadNumericTextBox ID="txtHMargin" runat="server" Width="100px" MinValue="0" Text="0.20" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblVMargin" runat="server" Text="Vertical margin (inches):" meta:resourcekey="lblVMarginResource1" /></td>
                    <td><telerik:RadNumericTextBox ID="txtVMargin" runat="server" Width="100px" MinValue="0" Text="0.20" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblConnDmn" runat="server" Text="Connect as domain:" meta:resourcekey="lblConnDmnResource1" /></td>
                    <td><telerik:RadTextBox ID="txtConnDmn" runat="server" Width="250px" MaxLength="128" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblConnUsrNm" runat="server" Text="Connect as user:" meta:resourcekey="lblConnUsrNmResource1" /></td>
                    <td><telerik:RadTextBox ID="txtConnUsrNm" runat="server" Width="250px" MaxLength="128" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblConnPwd" runat="server" Text="Password:" meta:resourcekey="lblConnPwdResource1" /></td>
                    <td>
                        <telerik:RadTextBox ID="txtConnPwd" runat="server" Width="250px" TextMode="Password" />
                        <asp:HiddenField ID="hfPwd" runat="server" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblBannerPg" runat="server" Text="Banner page text:" meta:resourcekey="lblBannerPgResource1" /></td>
                    <td><telerik:RadTextBox ID="txtBannerPg" runat="server" Width="400px" TextMode="MultiLine" Rows="9" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td colspan="2"><asp:Label ID="lblFooterNote" runat="server" Text="Leave the password empty to keep the stored password. Test print uses the values on this form." meta:resourcekey="lblFooterNoteResource1" /></td>
                </tr>
            </table>
        </asp:Panel>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server" />
    </form>
</body>
</html>
