<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="udoc.aspx.cs" Inherits="SelreLio.Outlook.udoc" %>
<%@ Register TagPrefix="uc" TagName="FXCLabel" Src="~/FXCLabel.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Documents</title>
</head>
<body>
    <form id="frmUsrDoc" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                // Opens the document dialog: an empty id uploads a new document into the folder of this page (query string id).
                function ShowWin(id) {
                    var url = '../User/Documents/UploadDocument.aspx';
                    if (id) url += '?id=' + encodeURIComponent(id);
                    else url += '?fid=' + encodeURIComponent(new URLSearchParams(window.location.search).get('id') || '');
                    var oWnd = $find('<%= winDoc.ClientID %>');
                    oWnd.setUrl(url);
                    oWnd.show();
                }
                function tlbMenu_ClientButtonClicking(sender, args) {
                    if (args.get_item().get_value() == '1') {
                        args.set_cancel(true);
                        ShowWin('');
                    }
                }
                // The dialog returns "notification;status;message". The page has no ajax request handler,
                // so the list is refreshed through the grid's rebind command.
                function winDoc_ClientClose(sender, args) {
                    $find('<%= grdDoc.ClientID %>').get_masterTableView().rebind();
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnFolderName" runat="server" Value="0" PostBack="false">
                    <ItemTemplate>
                        <asp:Label ID="lblDocs" runat="server" Font-Bold="true" Text="Documents" meta:resourcekey="lblDocsResource1" />
                    </ItemTemplate>
                </telerik:RadToolBarButton>
                <telerik:RadToolBarButton ID="tlbbtnNew" Value="1" runat="server" Text="New" CausesValidation="false" meta:resourcekey="tlbbtnNewResource1" />
                <telerik:RadToolBarButton ID="tlbbtnNewSep" runat="server" IsSeparator="true" />
                <telerik:RadToolBarButton ID="tlbbtnDelete" Value="8" runat="server" Text="Delete" CausesValidation="false" meta:resourcekey="tlbbtnDeleteResource1" />
                <telerik:RadToolBarButton ID="tlbbtnDeleteSep" runat="server" IsSeparator="true" />
                <telerik:RadToolBarDropDown ID="tlbddlMove" runat="server" Text="Move to" meta:resourcekey="tlbddlMoveResource1" />
                <telerik:RadToolBarButton ID="tlbddlMoveSep" runat="server" IsSeparator="true" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSearch" runat="server" Value="0" PostBack="false">
                    <ItemTemplate>
                        <telerik:RadTextBox ID="txtSearch" runat="server" Width="200px" AutoPostBack="true" OnTextChanged="txtSearch_TextChanged"
                            EmptyMessage="Search" meta:resourcekey="txtSearchResource1" />
                    </ItemTemplate>
                </telerik:RadToolBarButton>
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCLabel ID="labeling" runat="server" />
        <fx:FXGrid ID="grdDoc" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowCustomPaging="true" AllowSorting="true"
            AllowMultiRowSelection="true" OnNeedDataSource="grdDoc_NeedDataSource" OnItemDataBound="grdDoc_ItemDataBound" OnSortCommand="grdDoc_SortCommand">
            <MasterTableView DataKeyNames="xDocumentID" AllowCustomSorting="true">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="edit" AlternateText="Edit" HeaderText="Edit" />
                    <telerik:GridBoundColumn UniqueName="xDocumentID" DataField="xDocumentID" HeaderText="ID" SortExpression="xDocumentID" />
                    <telerik:GridBoundColumn UniqueName="xDocName" DataField="xDocName" HeaderText="Name" SortExpression="xDocName" HtmlEncode="true" />
                    <telerik:GridBoundColumn UniqueName="xDocTypeID" DataField="xDocTypeID" HeaderText="Type" SortExpression="xDocTypeID" />
                    <telerik:GridBoundColumn UniqueName="xDescription" DataField="xDescription" HeaderText="Description" SortExpression="xDescription" HtmlEncode="true" />
                    <telerik:GridBoundColumn UniqueName="xDocFileExt" DataField="xDocFileExt" HeaderText="File type" SortExpression="xDocFileExt" HtmlEncode="true" />
                    <telerik:GridBoundColumn UniqueName="xVisibilityID" DataField="xVisibilityID" HeaderText="Visibility" SortExpression="xVisibilityID" />
                    <telerik:GridBoundColumn UniqueName="xOwnBy" DataField="xOwnBy" HeaderText="Owner" SortExpression="xOwnBy" HtmlEncode="true" Visible="false" />
                    <telerik:GridBoundColumn UniqueName="xCrDate" DataField="xCrDate" HeaderText="Created" SortExpression="xCrDate" />
                    <telerik:GridBoundColumn UniqueName="xModDate" DataField="xModDate" HeaderText="Modified" SortExpression="xModDate" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <asp:HiddenField ID="hfDocFolderID" runat="server" />
        <telerik:RadWindowManager ID="winMgr" runat="server" />
        <telerik:RadWindow ID="winDoc" runat="server" Modal="true" Width="650px" Height="450px"
            OnClientClose="winDoc_ClientClose" Title="Document" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
