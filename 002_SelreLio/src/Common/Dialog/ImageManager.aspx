<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImageManager.aspx.cs" Inherits="SelreLio.Common.Dialog.ImageManager" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Insert an image</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="scriptmanager" runat="server" />
        <telerik:RadCodeBlock ID="codeblock" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                // The HTML to insert goes back to the cover page editor.
                function insert(html) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close(html);
                }
                // An image document picked in the tree is inserted as an image of the portal's page renderer.
                function tvDocFolder_ClientNodeClicked(sender, args) {
                    var node = args.get_node();
                    if (node.get_category() != 'image') return;
                    var img = document.createElement('img');
                    img.src = '../../imgGetCP.aspx?id=' + node.get_value() + '&page=1&zoom=0&rotate=0&ismsg=0';
                    img.alt = node.get_text();
                    img.setAttribute('data-docid', node.get_value());
                    insert(img.outerHTML);
                }
            </script>
        </telerik:RadCodeBlock>
        <telerik:RadTreeView ID="tvDocFolder" runat="server" OnNodeExpand="tvDocFolder_NodeExpand" OnClientNodeClicked="tvDocFolder_ClientNodeClicked" />
        <telerik:RadAjaxManager ID="AjaxManager" runat="server" OnAjaxRequest="AjaxManager_AjaxRequest" />
        <input type="button" value="Close" onclick="insert('');" />
    </form>
</body>
</html>
