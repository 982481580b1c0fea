/*
 * Lists the document folders of one domain in a grid and lets an administrator refresh, delete or
 * move the selected folders. The domain tree inside the ddlDomain combo picks the domain, and
 * every toolbar action, tree click or AJAX callback ends in a grid Rebind that re-enters
 * NeedDataSource. Delete and move both collect the folder IDs of the selected rows through
 * GetSelectedDoc and pass them to the admin manager. Each row's edit image opens a client-side
 * window, and an AJAX request whose argument starts with "notification" shows a message and
 * refreshes the grid.
 */
namespace SelreLio.Admin.DmnMgnt
{
    using SelreLio.Common.UserControl;
    using FXC3;
    using FXC3.BP;
    using FXC3.BP.IF.Dir;
    using FXC3.BP.IF.Retr;
    using FXC3.BP.Retr;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Telerik.Web.UI;

    public class aDmnDocFolders : AdminManagementBase
    {
        #region "Fields"
        /// <summary>
        /// Not a designer field like the others: it lives in the first item template of ddlDomain
        /// and is looked up in Page_Load on every request, postbacks included.
        /// </summary>
        private RadTreeView tvDomain;
        protected HtmlForm frmDmnDocFolder;
        protected RadScriptBlock RadScriptBlock1;
        protected RadScriptManager ScriptManager;
        protected RadStyleSheetManager StyleSheetManager;
        protected RadToolBar tlbMenu;
        protected RadToolBarButton tlbbtnNew;
        protected RadToolBarButton tlbbtnRemove;
        protected RadToolBarButton tlbbtnMove;
        protected RadToolBarButton tlbbtnRefresh;
        protected ValidationSummary vs;
        protected FXCNotification notification;
        protected System.Web.UI.WebControls.Image imgDmn;
        protected Label lblDomain;
        protected RadComboBox ddlDomain;
        protected FXGrid grdDmnDocFolder;
        protected RadAjaxManager ajxManager;
        protected RadAjaxLoadingPanel alp;
        protected System.Web.UI.WebControls.Image imgLoad;
        #endregion "Fields"

        #region "Event Handlers"
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Sits outside the IsPostBack check because NeedDataSource and the rebinds on
                // later postbacks read tvDomain.SelectedNode.
                tvDomain = ((RadTreeView)ddlDomain.Items[0].FindControl("tvDomain"));
                if (!Page.IsPostBack)
                {
                    #region "tlbbtnMove"
                    var ddlMove = (RadComboBox)tlbbtnMove.FindControl("ddlMove");
                    var tvMove = ((RadTreeView)ddlMove.Items[0].FindControl("tvMove"));
                    #endregion "tlbbtnMove"

                    // Both trees load the same domain XML, scoped by the signed-in user's domain
                    // ID, so move targets match the domains the user can browse.
                    IXmlRetrieval xmlRetr = new XmlRetrieval(authUser.DomainID);
                    tvDomain.LoadXml(xmlRetr.GetDomainList());
                    tvMove.LoadXml(xmlRetr.GetDomainList());

                    // Preselects the user's own domain so the first grid bind has a node to read;
                    // if that ID is absent from the XML, nothing is selected.
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                        tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;

                    grdDmnDocFolder.PageSize = authUser.DefaultPageSize;

                    var cmbo = ddlMove;

                    // Widens the move drop-down to fit its longest item: start at 155, raise it to
                    // the widest TextWidth result, then add 30. Example: items measuring 120 and
                    // 200 give 200 + 30 = 230; items all under 155 give 185.
                    var width = 155;
                    // Walks the combo's own items, the first of which hosts the tvMove template,
                    // not the tree's nodes.
                    foreach (RadComboBoxItem item in cmbo.Items)
                    {
                        int len = TextWidth(item.Text);
                        if (len > width)
                            width = len;
                    }
                    width = width + 30;
                    cmbo.DropDownWidth = new Unit(width);
                }
            }
            catch (FXCException ec)
            {
                this.HandleException(ec, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Value 3 rebinds the grid and 8 deletes the selected folders; other values do nothing
        /// here, since moving is driven by tvMove_NodeClick.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            int val = Convert.ToInt32(e.Item.Value);
            switch (val)
            {
                case 3:
                    {
                        this.grdDmnDocFolder.Rebind();
                        break;
                    }
                case 8:
                    {
                        this.Delete();
                        break;
                    }
            }
        }

        protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            //Rebind Grid Doc Folder.
            this.grdDmnDocFolder.Rebind();
        }

        /// <summary>
        /// Parses the selected domain node's trimmed value as a long and loads that domain's
        /// folders. On any failure the grid gets an empty DataTable so it still renders, and a
        /// missing selection surfaces here as an exception reported by the general catch.
        /// </summary>
        protected void grdDmnDocFolder_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                IGridRetrieval ret = ProviderBP.CreateGridRetrieval(authUser.UserID);
                grdDmnDocFolder.DataSource = ret.GetDmnDocFolderDt(Convert.ToInt64(tvDomain.SelectedNode.Value.Trim()));
            }
            catch (FXCException ec)
            {
                this.HandleException(ec, notification);
                grdDmnDocFolder.DataSource = new DataTable();
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdDmnDocFolder.DataSource = new DataTable();
            }
        }

        protected void grdDmnDocFolder_ItemDataBound(object sender, GridItemEventArgs e)
        {
            grd_ItemDataBound(sender, e);

            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;
                System.Web.UI.WebControls.Image imgbtn = item["edit"].Controls[0] as System.Web.UI.WebControls.Image;
                imgbtn.Style.Add("cursor", "pointer");
                // Row clicks call the client-side showWin with that row's folder ID, e.g.
                // showWin('17').
                imgbtn.Attributes.Add("onclick", String.Format("showWin('{0}')", item["xFolderID"].Text.Trim()));
            }
        }

        /// <summary>
        /// The move runs as soon as a node in the move tree is clicked: the folder IDs of all
        /// selected rows go to MoveDocFolderList with the clicked node's value as the target
        /// domain.
        /// </summary>
        protected void tvMove_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            try
            {
                IAdminManager adManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                List<int> List = GetSelectedDoc();
                adManager.MoveDocFolderList(List, Convert.ToInt64(e.Node.Value.Trim()));

                var msg = this.GetLocalResourceObject("ResultMoved") == null ? "Selected domain document(s) moved successfully." : this.GetLocalResourceObject("ResultMoved").ToString().Trim();
                this.notification.SetNotification(msg, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);

                //Unselect all the nodes.
                e.Node.TreeView.UnselectAllNodes();

                //Perform a rebind of the doc folder grid.
                this.grdDmnDocFolder.Rebind();
            }
            catch (FXCException ec)
            {
                this.HandleException(ec, notification);
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // Expects notification;option;message, with the prefix matched case-insensitively.
            // Parts 1 and 2 are read, so at least three parts are needed, and a semicolon inside
            // the message cuts it short.
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification"))
            {
                string[] value = e.Argument.Trim().Split(';');
                string notify = value[2].ToString();
                string option = value[1].ToString();

                if (!string.IsNullOrWhiteSpace(notify))
                {
                    // An option of ok in any case gets the success icon and anything else the
                    // delete icon; a blank message skips the notification but the grid is still
                    // rebound.
                    if (option.ToLower() == "ok")
                        this.notification.SetNotification(notify, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        this.notification.SetNotification(notify, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }

                //Rebind Grid in order to refresh the list
                this.grdDmnDocFolder.Rebind();
            }
        }
        #endregion "Event Handlers"

        #region "Helper Functions"
        /// <summary>
        /// Errors are reported on the page rather than thrown, and in that case the grid is not
        /// rebound.
        /// </summary>
        private void Delete()
        {
            try
            {
                List<int> list = GetSelectedDoc();
                IAdminManager admin = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                admin.DeleteDocFolderList(list);
                this.notification.SetNotification(this.GetLocalResourceObject("ResultRemoved") == null ? "Domain folder(s) successfully deleted." : this.GetLocalResourceObject("ResultRemoved").ToString(), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);

                //Perform a rebind of the doc grid.
                this.grdDmnDocFolder.Rebind();
            }
            catch (FXCException ec)
            {
                this.HandleException(ec, notification);
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Gets the selected doc list.
        /// </summary>
        private List<int> GetSelectedDoc()
        {
            // Reads the trimmed xFolderID text of each selected row as an int; with nothing
            // selected the list is empty and callers still pass it on.
            List<int> List = new List<int>();
            foreach (GridDataItem item in this.grdDmnDocFolder.SelectedItems)
                List.Add(Convert.ToInt32(item["xFolderID"].Text.Trim()));
            return List;
        }

        /// <summary>
        /// Measures the rendered width of the text in Segoe UI at 18 points. The 1x1 bitmap only
        /// supplies a Graphics to measure with, and the cast drops the fraction, so 154.9 becomes
        /// 154.
        /// </summary>
        public static int TextWidth(string TheText)
        {
            Font tfont = null;
            Graphics g = null;
            Bitmap bm = null;

            try
            {
                bm = new Bitmap(1, 1);
                g = Graphics.FromImage(bm);

                tfont = new Font("Segoe UI", 18f);

                int width = (int)g.MeasureString(TheText, tfont).Width;
                return width;
            }
            finally
            {
                bm.Dispose();
                tfont.Dispose();
                g.Dispose();
            }
        }
        #endregion "Helper Functions"
    }
}
