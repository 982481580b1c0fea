<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SendBroadcast.aspx.cs" Inherits="SelreLio.Outlook.SendBroadcast" %>
<%@ Register TagPrefix="uc" TagName="FXCLabel" Src="~/FXCLabel.ascx" %>
<%@ Register TagPrefix="uc" TagName="trackingKey" Src="~/WelsaRix/Web/Common/UserControl/trackingKey.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Send a broadcast</title>
</head>
<body>
    <form id="frmUsrBroadcast" runat="server" enctype="multipart/form-data">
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
                // A CSV list ("0|kind") is imported in its dialog; a book's contacts are read by the page.
                function btnRetrieveCntList_ClientClick() {
                    var v = $find('<%= ddlCnt.ClientID %>').get_value();
                    if (v.split('|')[0] == '0') {
                        var oWnd = $find('<%= winImport.ClientID %>');
                        oWnd.setUrl('../User/Messages/UIImportCSVBroadcast.aspx');
                        oWnd.show();
                        return false;
                    }
                    return true;
                }
                // The dialog returns the file's delimiter; "ICSV<delimiter>" lists the imported rows.
                function winImport_ClientClose(sender, args) {
                    var arg = args.get_argument();
                    if (arg !== null && arg !== undefined) $find('<%= ajxManager.ClientID %>').ajaxRequest('ICSV' + arg);
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSend" runat="server" Value="send" Text="Send" ValidationGroup="save" meta:resourcekey="tlbbtnSendResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" ValidationGroup="save" />
        <uc:FXCLabel ID="labeling" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <asp:Label ID="lblMsgInfo" runat="server" Font-Bold="true" Text="Message" meta:resourcekey="lblMsgInfoResource1" />
            <table>
                <tr>
                    <td><asp:Label ID="lblSdrNm" runat="server" Text="Sender:" meta:resourcekey="lblSdrNmResource1" /></td>
                    <td><telerik:RadTextBox ID="txtSdrNm" runat="server" Width="250px" ReadOnly="true" /></td>
                    <td><asp:Label ID="lblSdrComp" runat="server" Text="Company:" meta:resourcekey="lblSdrCompResource1" /></td>
                    <td><telerik:RadTextBox ID="txtSdrComp" runat="server" Width="250px" ReadOnly="true" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblSubj" runat="server" Text="Subject:" meta:resourcekey="lblSubjResource1" /></td>
                    <td colspan="3"><telerik:RadTextBox ID="txtSubj" runat="server" Width="500px" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblNote" runat="server" Text="Notes:" meta:resourcekey="lblNoteResource1" /></td>
                    <td colspan="3"><telerik:RadTextBox ID="txtNote" runat="server" Width="500px" TextMode="MultiLine" Rows="3" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblPriority" runat="server" Text="Priority:" meta:resourcekey="lblPriorityResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlPriority" runat="server" Width="150px" DataTextField="Value" DataValueField="Key" /></td>
                    <td><asp:Label ID="lblBillCode" runat="server" Text="Billing code:" meta:resourcekey="lblBillCodeResource1" /></td>
                    <td><telerik:RadTextBox ID="txtBillCode" runat="server" Width="250px" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblMsgOpt" runat="server" Text="Options:" meta:resourcekey="lblMsgOptResource1" /></td>
                    <td colspan="3">
                        <asp:CheckBox ID="chkNOS" runat="server" Text="Notify when sent" meta:resourcekey="chkNOSResource1" />
                        <asp:CheckBox ID="chkNOF" runat="server" Text="Notify when failed" meta:resourcekey="chkNOFResource1" />
                        <asp:CheckBox ID="chkBatch" runat="server" Text="One notification for the batch" meta:resourcekey="chkBatchResource1" />
                        <asp:Label ID="lblSchdDly" runat="server" Text="Send at:" meta:resourcekey="lblSchdDlyResource1" />
                        <telerik:RadDateTimePicker ID="tpSchdDly" runat="server" />
                    </td>
                </tr>
            </table>
            <asp:Label ID="lblTrackTitle" runat="server" Font-Bold="true" Text="Tracking keys" meta:resourcekey="lblTrackTitleResource1" />
            <uc:trackingKey ID="tracking" runat="server" />
            <asp:Label ID="lblDoc" runat="server" Font-Bold="true" Text="Documents" meta:resourcekey="lblDocResource1" />
            <table>
                <tr>
                    <td rowspan="3">
                        <telerik:RadListBox ID="lstDocuments" runat="server" Width="250px" Height="120px" SelectionMode="Multiple" />
                        <telerik:RadButton ID="btnRemove" runat="server" Text="Remove" OnClick="btnRemove_Click" CausesValidation="false" meta:resourcekey="btnRemoveResource1" />
                    </td>
                    <td><asp:Label ID="lblCvrPg" runat="server" Text="Cover page:" meta:resourcekey="lblCvrPgResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlCvrPg" runat="server" Width="200px" DataTextField="Value" DataValueField="Key" />
                        <telerik:RadButton ID="btnAddCvrPg" runat="server" Text="Add" OnClick="btnAddCvrPg_Click" CausesValidation="false" meta:resourcekey="btnAddCvrPgResource1" />
                    </td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblSvrDoc" runat="server" Text="Document:" meta:resourcekey="lblSvrDocResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlSvrDoc" runat="server" Width="200px" DataTextField="Value" DataValueField="Key" />
                        <telerik:RadButton ID="btnAddSvrDoc" runat="server" Text="Add" OnClick="btnAddSvrDoc_Click" CausesValidation="false" meta:resourcekey="btnAddSvrDocResource1" />
                    </td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblAttch" runat="server" Text="Attach:" meta:resourcekey="lblAttchResource1" /></td>
                    <td><asp:Panel ID="pnlAttch" runat="server"><telerik:RadUpload ID="upAttchDoc" runat="server" /></asp:Panel></td>
                </tr>
            </table>
            <asp:Label ID="lblRcpt" runat="server" Font-Bold="true" Text="Recipients" meta:resourcekey="lblRcptResource1" />
            <div>
                <asp:Label ID="lblCnt" runat="server" Text="List:" meta:resourcekey="lblCntResource1" />
                <telerik:RadComboBox ID="ddlCnt" runat="server" Width="300px" DataTextField="xName" DataValueField="xValue" />
                <telerik:RadButton ID="btnRetrieveCntList" runat="server" Text="Retrieve" OnClick="btnRetrieveCntList_Click" OnClientClick="return btnRetrieveCntList_ClientClick();"
                    CausesValidation="false" meta:resourcekey="btnRetrieveCntListResource1" />
                <asp:Label ID="lblFilter" runat="server" Text="Filter:" meta:resourcekey="lblFilterResource1" />
                <telerik:RadTextBox ID="txtFilter" runat="server" Width="150px" />
                <asp:CheckBox ID="chkSndAsRaw" runat="server" Text="Send as RAW fax" meta:resourcekey="chkSndAsRawResource1" />
                <asp:CheckBox ID="chkSndMsgToMulCnt" runat="server" Text="One message to each recipient" meta:resourcekey="chkSndMsgToMulCntResource1" />
            </div>
            <fx:FXGrid ID="gvContacts" runat="server" AutoGenerateColumns="false" AllowMultiRowSelection="true"
                OnNeedDataSource="gvContacts_NeedDataSource" OnItemDataBound="gvContacts_ItemDataBound">
                <MasterTableView>
                    <Columns>
                        <telerik:GridClientSelectColumn UniqueName="select" />
                        <telerik:GridCheckBoxColumn UniqueName="xSelect" DataField="xSelect" Display="false" />
                        <telerik:GridBoundColumn UniqueName="xSeq" DataField="xSeq" Display="false" />
                        <telerik:GridBoundColumn UniqueName="xAddressID" DataField="xAddressID" Display="false" />
                        <telerik:GridBoundColumn UniqueName="xDisplayName" DataField="xDisplayName" HeaderText="Name" HtmlEncode="true" />
                        <telerik:GridBoundColumn UniqueName="xCompanyName" DataField="xCompanyName" HeaderText="Company" HtmlEncode="true" />
                        <telerik:GridBoundColumn UniqueName="xDisplayAddress" DataField="xDisplayAddress" HeaderText="Address" HtmlEncode="true" />
                    </Columns>
                </MasterTableView>
            </fx:FXGrid>
        </asp:Panel>
        <telerik:RadWindow ID="winImport" runat="server" Modal="true" Width="500px" Height="350px" OnClientClose="winImport_ClientClose" Title="Import recipients" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="AjaxLoadingPanel" runat="server">
            <asp:Image ID="imgAjax" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
