<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DeliveryTemplateForm.aspx.cs" Inherits="SelreLio.Admin.DmnMgnt.DeliveryTemplateForm" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Delivery template</title>
</head>
<body>
    <form id="frmDelTemplFrm" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                // Called by the page after a save; "Save and close" (2) returns "notification;status;message" to the opener.
                function bindGrid(val, msg, status) {
                    var oWnd = GetRadWindow();
                    if (val == '2' && oWnd) oWnd.close('notification;' + status + ';' + msg);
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
                <telerik:RadToolBarButton ID="tlbbtnSavenClose" Value="2" runat="server" Text="Save and close" meta:resourcekey="tlbbtnSavenCloseResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <table>
            <tr>
                <td><asp:Image ID="imgDmn" runat="server" Visible="false" /></td>
                <td><asp:Label ID="lblTemplGenInfo" runat="server" Font-Bold="true" Text="General" meta:resourcekey="lblTemplGenInfoResource1" /></td>
            </tr>
        </table>
        <asp:Panel ID="pnlTop" runat="server">
            <table>
                <tr>
                    <td>
                        <asp:Label ID="lblName" runat="server" Text="Name:" meta:resourcekey="lblNameResource1" />
                        <asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="txtName" Display="Dynamic"
                            ErrorMessage="Template name is required." Text="*" meta:resourcekey="rfvNameResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtName" runat="server" Width="250px" MaxLength="128" /></td>
                </tr>
                <tr>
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
                    <td><asp:Label ID="lblDesc" runat="server" Text="Description:" meta:resourcekey="lblDescResource1" /></td>
                    <td><telerik:RadTextBox ID="txtDesc" runat="server" Width="250px" MaxLength="512" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblVisibility" runat="server" Text="Visibility:" meta:resourcekey="lblVisibilityResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlVisibility" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" /></td>
                </tr>
            </table>
        </asp:Panel>
        <telerik:RadTabStrip ID="tsDelTempl" runat="server" MultiPageID="mpDTemplate" SelectedIndex="0">
            <Tabs>
                <telerik:RadTab ID="tabFax" runat="server" Text="Fax" meta:resourcekey="tabFaxResource1" />
                <telerik:RadTab ID="tabEmail" runat="server" Text="E-mail" meta:resourcekey="tabEmailResource1" />
                <telerik:RadTab ID="tabHttp" runat="server" Text="HTTP" meta:resourcekey="tabHttpResource1" />
                <telerik:RadTab ID="tabFtp" runat="server" Text="FTP" meta:resourcekey="tabFtpResource1" />
                <telerik:RadTab ID="tabFile" runat="server" Text="File" meta:resourcekey="tabFileResource1" />
                <telerik:RadTab ID="tabPrint" runat="server" Text="Print" meta:resourcekey="tabPrintResource1" />
            </Tabs>
        </telerik:RadTabStrip>
        <asp:Panel ID="pnlData" runat="server">
            <telerik:RadMultiPage ID="mpDTemplate" runat="server" SelectedIndex="0">
                <telerik:RadPageView ID="pvFax" runat="server">
                    <table>
                        <tr>
                            <td><asp:Label ID="lblFaxBorderTxt" runat="server" Text="Border text:" meta:resourcekey="lblFaxBorderTxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFaxBorderTxt" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFaxLocation" runat="server" Text="Border text location:" meta:resourcekey="lblFaxLocationResource1" /></td>
                            <td><telerik:RadComboBox ID="ddlFaxLocation" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFaxBorder2Txt" runat="server" Text="Border text 2:" meta:resourcekey="lblFaxBorder2TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFaxBorderTxt2" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFaxLocation2" runat="server" Text="Border text 2 location:" meta:resourcekey="lblFaxLocation2Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlFaxLocation2" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFaxBorder3Txt" runat="server" Text="Border text 3:" meta:resourcekey="lblFaxBorder3TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFaxBorderTxt3" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFaxLocation3" runat="server" Text="Border text 3 location:" meta:resourcekey="lblFaxLocation3Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlFaxLocation3" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFaxBorder4Txt" runat="server" Text="Border text 4:" meta:resourcekey="lblFaxBorder4TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFaxBorderTxt4" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFaxLocation4" runat="server" Text="Border text 4 location:" meta:resourcekey="lblFaxLocation4Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlFaxLocation4" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFaxSubject" runat="server" Text="Subject:" meta:resourcekey="lblFaxSubjectResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFaxSubject" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFaxNotes" runat="server" Text="Notes:" meta:resourcekey="lblFaxNotesResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFaxNotes" runat="server" Width="350px" TextMode="MultiLine" Rows="4" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFaxCP" runat="server" Text="Cover page:" meta:resourcekey="lblFaxCPResource1" /></td>
                            <td><telerik:RadComboBox ID="ddlFaxCP" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFaxInclAtt" runat="server" Text="Include attachments:" meta:resourcekey="lblFaxInclAttResource1" /></td>
                            <td>
                                    <telerik:RadComboBox ID="ddlFaxInclAtt" runat="server" Width="250px">
                                        <Items>
                                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                                            <telerik:RadComboBoxItem Value="0" Text="No" />
                                        </Items>
                                    </telerik:RadComboBox>
                                </td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFaxPriority" runat="server" Text="Priority:" meta:resourcekey="lblFaxPriorityResource1" /></td>
                            <td><telerik:RadComboBox ID="ddlFaxPriority" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFaxSendUsrPro" runat="server" Text="Send with user profile:" meta:resourcekey="lblFaxSendUsrProResource1" /></td>
                            <td>
                                    <telerik:RadComboBox ID="ddlFaxSendUsrPro" runat="server" Width="250px">
                                        <Items>
                                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                                            <telerik:RadComboBoxItem Value="0" Text="No" />
                                        </Items>
                                    </telerik:RadComboBox>
                                </td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFaxAddr" runat="server" Text="Delivery address:" meta:resourcekey="lblFaxAddrResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFaxAddr" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFaxSendRaw" runat="server" Text="Send raw:" meta:resourcekey="lblFaxSendRawResource1" /></td>
                            <td>
                                    <telerik:RadComboBox ID="ddlFaxSendRaw" runat="server" Width="250px">
                                        <Items>
                                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                                            <telerik:RadComboBoxItem Value="0" Text="No" />
                                        </Items>
                                    </telerik:RadComboBox>
                                </td>
                        </tr>
                    </table>
                </telerik:RadPageView>
                <telerik:RadPageView ID="pvEmail" runat="server">
                    <table>
                        <tr>
                            <td><asp:Label ID="lblEmlBorderTxt" runat="server" Text="Border text:" meta:resourcekey="lblEmlBorderTxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtEmlBorderTxt" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblEmlLocation" runat="server" Text="Border text location:" meta:resourcekey="lblEmlLocationResource1" /></td>
                            <td><telerik:RadComboBox ID="ddlEmlLocation" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblEmlBorder2Txt" runat="server" Text="Border text 2:" meta:resourcekey="lblEmlBorder2TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtEmlBorderTxt2" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblEmlLocation2" runat="server" Text="Border text 2 location:" meta:resourcekey="lblEmlLocation2Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlEmlLocation2" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblEmlBorder3Txt" runat="server" Text="Border text 3:" meta:resourcekey="lblEmlBorder3TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtEmlBorderTxt3" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblEmlLocation3" runat="server" Text="Border text 3 location:" meta:resourcekey="lblEmlLocation3Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlEmlLocation3" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblEmlBorder4Txt" runat="server" Text="Border text 4:" meta:resourcekey="lblEmlBorder4TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtEmlBorderTxt4" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblEmlLocation4" runat="server" Text="Border text 4 location:" meta:resourcekey="lblEmlLocation4Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlEmlLocation4" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblEmlFrom" runat="server" Text="From:" meta:resourcekey="lblEmlFromResource1" /></td>
                            <td><telerik:RadTextBox ID="txtEmlFrom" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblEmlSubject" runat="server" Text="Subject:" meta:resourcekey="lblEmlSubjectResource1" /></td>
                            <td><telerik:RadTextBox ID="txtEmlSubject" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblEmlImgFN" runat="server" Text="Image file name:" meta:resourcekey="lblEmlImgFNResource1" /></td>
                            <td><telerik:RadTextBox ID="txtEmlImgFN" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblEmlBodyFormat" runat="server" Text="Body format:" meta:resourcekey="lblEmlBodyFormatResource1" /></td>
                            <td>
                                    <telerik:RadComboBox ID="ddlEmlBodyFormat" runat="server" Width="250px">
                                        <Items>
                                            <telerik:RadComboBoxItem Value="Text" Text="Plain text" />
                                            <telerik:RadComboBoxItem Value="Html" Text="HTML" />
                                        </Items>
                                    </telerik:RadComboBox>
                                </td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblEmlBody" runat="server" Text="Body:" meta:resourcekey="lblEmlBodyResource1" /></td>
                            <td><telerik:RadEditor ID="edEmlBody" runat="server" Width="500px" Height="250px" /></td>
                        </tr>
                    </table>
                </telerik:RadPageView>
                <telerik:RadPageView ID="pvHttp" runat="server">
                    <table>
                        <tr>
                            <td><asp:Label ID="lblHttpBorderTxt" runat="server" Text="Border text:" meta:resourcekey="lblHttpBorderTxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtHttpBorderTxt" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblHttpLocation" runat="server" Text="Border text location:" meta:resourcekey="lblHttpLocationResource1" /></td>
                            <td><telerik:RadComboBox ID="ddlHttpLocation" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblHttpBorder2Txt" runat="server" Text="Border text 2:" meta:resourcekey="lblHttpBorder2TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtHttpBorderTxt2" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblHttpLocation2" runat="server" Text="Border text 2 location:" meta:resourcekey="lblHttpLocation2Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlHttpLocation2" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblHttpBorder3Txt" runat="server" Text="Border text 3:" meta:resourcekey="lblHttpBorder3TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtHttpBorderTxt3" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblHttpLocation3" runat="server" Text="Border text 3 location:" meta:resourcekey="lblHttpLocation3Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlHttpLocation3" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblHttpBorder4Txt" runat="server" Text="Border text 4:" meta:resourcekey="lblHttpBorder4TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtHttpBorderTxt4" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblHttpLocation4" runat="server" Text="Border text 4 location:" meta:resourcekey="lblHttpLocation4Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlHttpLocation4" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblHttpMethod" runat="server" Text="Method:" meta:resourcekey="lblHttpMethodResource1" /></td>
                            <td>
                                    <telerik:RadComboBox ID="ddlHttpMethod" runat="server" Width="250px">
                                        <Items>
                                            <telerik:RadComboBoxItem Value="POST" Text="POST" />
                                            <telerik:RadComboBoxItem Value="GET" Text="GET" />
                                        </Items>
                                    </telerik:RadComboBox>
                                </td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblHttpImgFN" runat="server" Text="Image file name:" meta:resourcekey="lblHttpImgFNResource1" /></td>
                            <td><telerik:RadTextBox ID="txtHttpImgFN" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblHttpReportQS" runat="server" Text="Report query string:" meta:resourcekey="lblHttpReportQSResource1" /></td>
                            <td><telerik:RadTextBox ID="txtHttpReportQS" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblHttpReportBody" runat="server" Text="Report body:" meta:resourcekey="lblHttpReportBodyResource1" /></td>
                            <td><telerik:RadTextBox ID="txtHttpReportBody" runat="server" Width="350px" TextMode="MultiLine" Rows="4" /></td>
                        </tr>
                    </table>
                </telerik:RadPageView>
                <telerik:RadPageView ID="pvFtp" runat="server">
                    <table>
                        <tr>
                            <td><asp:Label ID="lblFtpBorderTxt" runat="server" Text="Border text:" meta:resourcekey="lblFtpBorderTxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFtpBorderTxt" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFtpLocation" runat="server" Text="Border text location:" meta:resourcekey="lblFtpLocationResource1" /></td>
                            <td><telerik:RadComboBox ID="ddlFtpLocation" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFtpBorder2Txt" runat="server" Text="Border text 2:" meta:resourcekey="lblFtpBorder2TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFtpBorderTxt2" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFtpLocation2" runat="server" Text="Border text 2 location:" meta:resourcekey="lblFtpLocation2Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlFtpLocation2" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFtpBorder3Txt" runat="server" Text="Border text 3:" meta:resourcekey="lblFtpBorder3TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFtpBorderTxt3" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFtpLocation3" runat="server" Text="Border text 3 location:" meta:resourcekey="lblFtpLocation3Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlFtpLocation3" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFtpBorder4Txt" runat="server" Text="Border text 4:" meta:resourcekey="lblFtpBorder4TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFtpBorderTxt4" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFtpLocation4" runat="server" Text="Border text 4 location:" meta:resourcekey="lblFtpLocation4Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlFtpLocation4" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFtpImgFN" runat="server" Text="Image file name:" meta:resourcekey="lblFtpImgFNResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFtpImgFN" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFtpReportFN" runat="server" Text="Report file name:" meta:resourcekey="lblFtpReportFNResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFtpReportFN" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFtpReportBody" runat="server" Text="Report body:" meta:resourcekey="lblFtpReportBodyResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFtpReportBody" runat="server" Width="350px" TextMode="MultiLine" Rows="4" /></td>
                        </tr>
                    </table>
                </telerik:RadPageView>
                <telerik:RadPageView ID="pvFile" runat="server">
                    <table>
                        <tr>
                            <td><asp:Label ID="lblFileBorderTxt" runat="server" Text="Border text:" meta:resourcekey="lblFileBorderTxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFileBorderTxt" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFileLocation" runat="server" Text="Border text location:" meta:resourcekey="lblFileLocationResource1" /></td>
                            <td><telerik:RadComboBox ID="ddlFileLocation" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFileBorder2Txt" runat="server" Text="Border text 2:" meta:resourcekey="lblFileBorder2TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFileBorderTxt2" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFileLocation2" runat="server" Text="Border text 2 location:" meta:resourcekey="lblFileLocation2Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlFileLocation2" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFileBorder3Txt" runat="server" Text="Border text 3:" meta:resourcekey="lblFileBorder3TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFileBorderTxt3" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFileLocation3" runat="server" Text="Border text 3 location:" meta:resourcekey="lblFileLocation3Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlFileLocation3" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFileBorder4Txt" runat="server" Text="Border text 4:" meta:resourcekey="lblFileBorder4TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFileBorderTxt4" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFileLocation4" runat="server" Text="Border text 4 location:" meta:resourcekey="lblFileLocation4Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlFileLocation4" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFileImgFN" runat="server" Text="Image file name:" meta:resourcekey="lblFileImgFNResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFileImgFN" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFileReportFN" runat="server" Text="Report file name:" meta:resourcekey="lblFileReportFNResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFileReportFN" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblFileReportBody" runat="server" Text="Report body:" meta:resourcekey="lblFileReportBodyResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFileReportBody" runat="server" Width="350px" TextMode="MultiLine" Rows="4" /></td>
                        </tr>
                    </table>
                </telerik:RadPageView>
                <telerik:RadPageView ID="pvPrint" runat="server">
                    <table>
                        <tr>
                            <td><asp:Label ID="lblPrintBorderTxt" runat="server" Text="Border text:" meta:resourcekey="lblPrintBorderTxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtPrintBorderTxt" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblPrintLocation" runat="server" Text="Border text location:" meta:resourcekey="lblPrintLocationResource1" /></td>
                            <td><telerik:RadComboBox ID="ddlPrintLocation" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblPrintBorder2Txt" runat="server" Text="Border text 2:" meta:resourcekey="lblPrintBorder2TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtPrintBorderTxt2" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblPrintLocation2" runat="server" Text="Border text 2 location:" meta:resourcekey="lblPrintLocation2Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlPrintLocation2" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblPrintBorder3Txt" runat="server" Text="Border text 3:" meta:resourcekey="lblPrintBorder3TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtPrintBorderTxt3" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblPrintLocation3" runat="server" Text="Border text 3 location:" meta:resourcekey="lblPrintLocation3Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlPrintLocation3" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblPrintBorder4Txt" runat="server" Text="Border text 4:" meta:resourcekey="lblPrintBorder4TxtResource1" /></td>
                            <td><telerik:RadTextBox ID="txtPrintBorderTxt4" runat="server" Width="350px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblPrintLocation4" runat="server" Text="Border text 4 location:" meta:resourcekey="lblPrintLocation4Resource1" /></td>
                            <td><telerik:RadComboBox ID="ddlPrintLocation4" runat="server" Width="250px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblPrintWith" runat="server" Text="Print with:" meta:resourcekey="lblPrintWithResource1" /></td>
                            <td>
                                    <telerik:RadComboBox ID="ddlPrintWith" runat="server" Width="250px">
                                        <Items>
                                            <telerik:RadComboBoxItem Value="0" Text="Document only" />
                                            <telerik:RadComboBoxItem Value="1" Text="Banner page and document" />
                                        </Items>
                                    </telerik:RadComboBox>
                                </td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblPrintBPBody" runat="server" Text="Banner page body:" meta:resourcekey="lblPrintBPBodyResource1" /></td>
                            <td><telerik:RadTextBox ID="txtPrintBPBody" runat="server" Width="350px" TextMode="MultiLine" Rows="4" /></td>
                        </tr>
                    </table>
                </telerik:RadPageView>
            </telerik:RadMultiPage>
        </asp:Panel>
        <asp:HiddenField ID="hfTemplateID" runat="server" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
