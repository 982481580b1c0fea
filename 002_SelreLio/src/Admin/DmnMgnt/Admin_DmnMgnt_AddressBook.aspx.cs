/*
 * Lists one domain's address-book entries in a grid and lets an admin delete them or move them to
 * another domain. A tree inside the ddlDomain combo box picks the domain whose entries the grid
 * loads. On first load, the domain tree and the move tree are both filled from one domain XML, and
 * the user's own domain is preselected. Toolbar clicks, move-tree clicks and AJAX notification
 * requests all end in a grid rebind, which reloads rows through grdAddrBook_NeedDataSource. The
 * checked grid rows supply the IDs that delete and move act on.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using Telerik.Web.UI;
using FXC3.BP.IF.Retr;
using FXC3.BP.IF.Dir;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Web.UI.WebControls;
using System.Drawing;
using FXC3.BP;
namespace SelreLio.Admin.DmnMgnt
{
    public partial class Admin_DmnMgnt_AddressBook : AdminManagementBase
    {
        /// <summary>
        /// Looked up again on every request in Page_Load, which runs before postback control
        /// events, so the handlers below can read its selected node.
        /// </summary>
        private RadTreeView tvDomain;

        #region Override Method
        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Runs on postbacks too, not only on first load, because NeedDataSource and the
                // other handlers need the field set on every request.
                tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                if (!this.Page.IsPostBack)
                {
                    // This provider is created from the domain ID, while the grid and admin
                    // providers below are created from the user ID.
                    IXmlRetrieval dirProvider = ProviderBP.CreateXmlRetrieval((Int64)authUser.DomainID);

                    string domainXml = dirProvider.GetDomainList();
                    tvDomain.LoadXml(domainXml);

                    RadComboBox ddlMove = (RadComboBox)tlbbtnMove.FindControl("ddlMove");
                    RadTreeView tvMove = (RadTreeView)ddlMove.Items[0].FindControl("tvMove");
                    tvMove.LoadXml(domainXml);

                    // If the user's domain is absent from the XML, no node is preselected.
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                    {
                        tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                    }

                    // The grid's page size comes from the signed-in user's default.
                    grdAddrBook.PageSize = authUser.DefaultPageSize;

                    //RadComboBox resize
                    var ddl = ddlMove;
                    // The drop-down starts at a minimum of 155 and widens to the widest measured
                    // item text, plus 30. If the widest item measures 200, the width is 230. If
                    // every item measures under 155, it is 185.
                    int width = 155;
                    foreach (RadComboBoxItem item in ddl.Items)
                    {
                        int tmp = TextWidth(item.Text);
                        if (tmp > width)
                        {
                            width = tmp;
                        }
                    }
                    width = width + 30;
                    ddl.DropDownWidth = new Unit(width);
                }
            }
            catch (FXC3.FXCException fxcex)
            {
                // Framework exceptions are shown through the notification control; any other
                // exception is rethrown.
                HandleException(fxcex, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #endregion

        #region Control Method
        #region tvDomain_NodeClick
        protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            // Rebind raises NeedDataSource, which reads the node just clicked.
            grdAddrBook.Rebind();
        }
        #endregion
        #region grdAddrBook_NeedDataSource
        protected void grdAddrBook_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                IGridRetrieval gridProvider = ProviderBP.CreateGridRetrieval((Int64)authUser.UserID);

                // The selected node's value is trimmed and parsed as an Int64 domain ID. A value
                // that is not numeric throws, which lands in the general handler below.
                grdAddrBook.DataSource = gridProvider.GetDomainAddrBookDt(Convert.ToInt64(tvDomain.SelectedNode.Value.Trim()));
            }
            catch (FXC3.FXCException fxcex)
            {
                HandleException(fxcex, notification);
                // An empty table lets the grid bind with no rows instead of keeping old ones.
                grdAddrBook.DataSource = new DataTable();
            }
            catch (Exception Ex)
            {
                notification.SetNotification(Ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdAddrBook.DataSource = new DataTable();
            }
        }
        #endregion
        #region grdAddrBook_ItemDataBound
        protected void grdAddrBook_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is Telerik.Web.UI.GridDataItem)
            {
                GridDataItem dataItem = (GridDataItem)e.Item;
                // The edit column's first control is taken as an image; its click calls the
                // client-side showWin with this row's ID.
                System.Web.UI.WebControls.Image imgEdit = dataItem["edit"].Controls[0] as System.Web.UI.WebControls.Image;
                imgEdit.Attributes.Add("onclick", "showWin('" + dataItem["xAddrBookID"].Text + "')");
                imgEdit.Style.Add("cursor", "pointer");

                // The numeric connection type is replaced by its localized name, used as both cell
                // text and tooltip. Text that is not numeric throws here.
                int shortType = Convert.ToInt32(dataItem["xAddrBookConnTypeID"].Text.Trim());
                string longType = Localize.ExtConnType(shortType);
                dataItem["xAddrBookConnTypeID"].Text = longType;
                dataItem["xAddrBookConnTypeID"].ToolTip = longType;

            }
        }
        #endregion
        #region tlbMenu_ButtonClick
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Button values are parsed as integers. Only 8 does work (delete); 3 and any other
            // value fall through to the rebind.
            switch (Convert.ToInt32(e.Item.Value.Trim()))
            {
                case 3:
                    break;
                case 8:
                    DeleteAddrBook();
                    break;

            }
            grdAddrBook.Rebind();
        }
        #endregion
        #region tvMove_NodeClick
        protected void tvMove_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            try
            {
                IAdminManager admProvider = ProviderBP.CreateAdminManager((Int64)authUser.UserID, authUser.IpAddress);
                List<int> idLst = this.GetSelectedABList();
                // The target domain ID is the clicked move-tree node's value; the IDs come from
                // the checked grid rows.
                admProvider.MoveDomainAddrBookList(idLst, Convert.ToInt64(e.Node.Value.Trim()));

                // This English text is the default. If the ResultMoved local resource exists, it
                // is used instead, with the node text as {0}.
                string resultStr = string.Format("Selected address book(s) moved to {0} successfully.", e.Node.Text.Trim());

                if (this.GetLocalResourceObject("ResultMoved") != null)
                    resultStr = string.Format(this.GetLocalResourceObject("ResultMoved").ToString().Trim(), e.Node.Text.Trim());

                notification.SetNotification(resultStr, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);

                e.Node.TreeView.UnselectAllNodes();
                grdAddrBook.Rebind();
            }
            catch (FXC3.FXCException fxcex)
            {
                HandleException(fxcex, notification);
            }
            catch (Exception Ex)
            {
                notification.SetNotification(Ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion

        #region ajxManager_AjaxRequest
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // Expects "notification;status;message", matched case-insensitively on the prefix.
            // Status "ok" gets the ok icon and any other status the delete icon. An empty message
            // only rebinds, and an argument with fewer than three parts throws.
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification"))
            {
                string[] arg = e.Argument.Trim().Split(';');
                string msg = arg[2].ToString();
                string status = arg[1].ToString();
                if (!string.IsNullOrWhiteSpace(msg))
                {
                    if (status.ToLower() == "ok")
                        notification.SetNotification(msg, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(msg, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
                grdAddrBook.Rebind();
            }
        }
        #endregion
        #endregion
        #region Private Method
        #region DeleteAddrBook
        /// <summary>
        /// Deletes the checked rows. The grid rebind happens afterwards in tlbMenu_ButtonClick.
        /// </summary>
        private void DeleteAddrBook()
        {
            try
            {
                IAdminManager admProvider = ProviderBP.CreateAdminManager((Int64)authUser.UserID, authUser.IpAddress);           
                List<int> idLst = this.GetSelectedABList();
                admProvider.DeleteDomainAddrBookList(idLst);
                string resultStr = "Selected address book(s) deleted successfully.";
                if (this.GetLocalResourceObject("ResultDeleted") != null)
                    resultStr = this.GetLocalResourceObject("ResultDeleted").ToString().Trim();
                    // Runs whether or not the resource exists; only the assignment above is
                    // conditional.
                    notification.SetNotification(resultStr, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXC3.FXCException fxcex)
            {
                HandleException(fxcex, notification);
            }
            catch (Exception Ex)
            {
                notification.SetNotification(Ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion

        /// <summary>
        /// Collects each checked row's xAddrBookID cell as an int. With nothing checked the list is
        /// empty, and callers still pass it to the provider.
        /// </summary>
        private List<int> GetSelectedABList()
        {
            List<int> idLst = new List<int>();
            foreach (GridDataItem dataItem in grdAddrBook.SelectedItems)
            {
                idLst.Add(Convert.ToInt32(dataItem["xAddrBookID"].Text.Trim()));
            }
            return idLst;
        }

        /// <summary>
        /// Measures the text in a Segoe UI 18 font on a 1x1 bitmap's graphics and truncates the
        /// width to an int. The finally block disposes the bitmap, font and graphics once the value
        /// is returned.
        /// </summary>
        public static int TextWidth(string TheText)
        {
            Font TheSizingFont = null; ;
            Graphics TheGraphics = null; ;
            Bitmap manageImage = null;
            try
            {
                manageImage = new Bitmap(1, 1);
                TheGraphics = Graphics.FromImage(manageImage);
                TheSizingFont = new Font("Segoe UI", 18);
                int fontWidth = (int)TheGraphics.MeasureString(TheText, TheSizingFont).Width;
                return fontWidth;
            }
            finally
            {
                manageImage.Dispose();
                TheSizingFont.Dispose();
                TheGraphics.Dispose();
            }
        }
        #endregion
    }
}
