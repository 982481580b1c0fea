/*
 * Fills a folder tree of documents and loads each folder's image entries only when the folder is
 * expanded. The tree starts from service XML with child loading on demand. A copy of its XML is
 * kept in ViewState under "tvState". Each expansion adds the children both to the live node and to
 * the matching node in that copy, so the stored state tracks what has been loaded. An AJAX request
 * rebuilds the tree and its stored copy from scratch.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Telerik.Web.UI;
using Telerik.Web.UI.Upload;

using FXC3.BL.Data;
using FXC3.BP;
using FXC3.BP.IF.Retr;

namespace SelreLio.Common.Dialog
{
    public partial class ImageManager : SessionManagementBase
    {

        #region Events

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                LoadTvDocFolder();
            }
        }

        protected void tvDocFolder_NodeExpand(object sender, RadTreeNodeEventArgs e)
        {
            AddTvChildNodes(e.Node);

            // Rebuilds a separate tree from the stored XML so the saved state can be updated
            // without touching the live control.
            string state = (string)ViewState["tvState"];
            RadTreeView tempTv = new RadTreeView();
            tempTv.LoadXmlString(state);
            RadTreeNode tempNode = tempTv.FindNodeByValue(e.Node.Value);
            // Adds the same children to the stored copy. Switching that node to client-side
            // expansion and marking it expanded means the stored state treats it as already
            // loaded.
            AddTvChildNodes(tempNode);
            tempNode.ExpandMode = TreeNodeExpandMode.ClientSide;
            tempNode.Expanded = true;
            ViewState["tvState"] = tempTv.GetXml();
        }

        protected void AjaxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            LoadTvDocFolder();
        }

        #endregion Events

        #region Utilities

        //http://stackoverflow.com/questions/14079394/radtreeview-populate-child-nodes-on-node-select        
        private void LoadTvDocFolder()
        {
            IXmlRetrieval remote = ProviderBP.CreateXmlRetrieval(authUser.UserID);
            
            // Asks the service for XML in which folders load their children on demand, which makes
            // expansion raise NodeExpand.
            remote.SetChildLoadOnDemand = true;
            tvDocFolder.LoadXmlString(remote.GetDocFolders());
            ViewState["tvState"] = tvDocFolder.GetXml(); // store in view state for child loading
        }

        private void AddTvChildNodes(RadTreeNode node)
        {
            IObjRetrieval remote = ProviderBP.CreateObjRetrieval(authUser.UserID);

            List<FXC3.Entity.Doc.Document> folderList;

            int folderID = 0;
            // A node whose value is not a number gets no children.
            if (Int32.TryParse(node.Value, out folderID))
            {
                // Value 0 is the shared root, so it lists shared images instead of a folder's
                // contents.
                if (folderID == 0) // shared while root value is 0
                {
                    folderList = remote.GetSharedImageList();
                }
                else
                {
                    folderList = remote.GetImageListByFolder(folderID);
                }

                foreach (var folder in folderList)
                {
                    RadTreeNode item = new RadTreeNode();
                    item.Text = folder.DocName;
                    item.Value = folder.DocumentID.ToString();
                    // Marks the node as an image, as opposed to a folder node.
                    item.Category = "image";
                    node.Nodes.Add(item);
                }
            }
        }

        #endregion Utilities
    }
}
