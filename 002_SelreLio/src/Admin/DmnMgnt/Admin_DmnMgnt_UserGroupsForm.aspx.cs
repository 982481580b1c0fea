/*
 * Lists the user groups of the domain picked in a tree inside the ddlDomain combo box, and lets an
 * admin delete the checked groups or move them into another domain picked from a second tree. On
 * the first load both trees are filled from the same domain-list XML, the admin's own domain is
 * preselected, and the move dropdown is widened to fit. The grid always gets its rows through
 * grdUsrGrp_NeedDataSource, which reads the node selected in tvDomain, so every action ends with
 * Rebind to query again. AJAX requests of the form "notification;status;message" show a message
 * and refresh the grid.
 */
using FXC3;
using FXC3.BP;
using Timer = System.Threading.Timer;
using FXC3.BP.IF.Dir;
using System;
using System.Collections.Generic;
using FXC3.BP.IF.Retr;
using FXC3.BP.Retr;
using FXC3.Entity;
using FXC3.Entity.Dir;
using System.Threading;
using System.Data;
using FXC3.Log;
using FXC3.Secure;
using SelreLio.Common;
using FXC3.BL.UT;
using System.Web.UI;
using System.Web.UI.WebControls;
using Convert = System.Convert;
using Telerik.Web.UI;
using System.Drawing;

namespace SelreLio.Admin.DmnMgnt
{
    public partial class Admin_DmnMgnt_UserGroupsForm : AdminManagementBase
    {
        /// <summary>
        /// The tree inside the first item of ddlDomain, found again on every request so that
        /// postback handlers such as NeedDataSource can read its selected node.
        /// </summary>
        RadTreeView tvDomain;

        /***************************   Event Handler Start   *****************************************/

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Runs before the IsPostBack check, because tvDomain must be set on postbacks too,
                // not just on the first load.
                tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");

                if (!Page.IsPostBack)
                {
                    IXmlRetrieval xRetr = ProviderBP.CreateXmlRetrieval(authUser.DomainID);
                    string xmlDs = xRetr.GetDomainList();

                    tvDomain.LoadXml(xmlDs);

                    RadComboBox ddlMove = (RadComboBox)tlbbtnMove.FindControl("ddlMove");
                    RadTreeView tvMove = (RadTreeView)ddlMove.Items[0].FindControl("tvMove");

                    tvMove.LoadXml(xmlDs);

                    // NeedDataSource reads tvDomain.SelectedNode, so this selection decides the
                    // first grid contents; if the admin's domain is not in the list, no node is
                    // selected.
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                    {
                        tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                    }

                    grdUsrGrp.PageSize = authUser.DefaultPageSize;

                    // The loop measures the combo box's own item texts, not the tree nodes inside
                    // the first item. The width starts at a minimum of 155: if the widest text
                    // measures 200 the result is 230, and if every text is narrower it is 185.
                    RadComboBox rcb = ddlMove;
                    int dropDownWidth = 155;

                    foreach (RadComboBoxItem item in rcb.Items)
                    {
                        int tempWidth = TextWidth(item.Text);

                        if (tempWidth > dropDownWidth)
                        {
                            dropDownWidth = tempWidth;
                        }
                    }

                    // Adds 30 pixels of margin on top of the widest measured text.
                    dropDownWidth = dropDownWidth + 30;
                    rcb.DropDownWidth = new Unit(dropDownWidth);
                }
            }

            catch (FXCException fe)
            {
                HandleException(fe, notification);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// The node click has already changed the selection, so rebinding is enough to query the
        /// groups of the newly clicked domain.
        /// </summary>
        protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            grdUsrGrp.Rebind();
        }

        protected void grdUsrGrp_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                IGridRetrieval gRetr = ProviderBP.CreateGridRetrieval(authUser.UserID);
                grdUsrGrp.DataSource = gRetr.GetUserGroupDt(
                    Convert.ToInt64(tvDomain.SelectedNode.Value.Trim()), string.Empty);
            }
            catch (FXCException fe)
            {
                HandleException(fe, notification);
                // Binding an empty table lets the grid render with no rows instead of keeping
                // stale or missing data after a failure.
                grdUsrGrp.DataSource = new DataTable();
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message,
                FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                grdUsrGrp.DataSource = new DataTable();
            }

        }

        protected void grdUsrGrp_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem item = (GridDataItem)e.Item;
                // The first control in the "edit" column is expected to be an Image; the "as" cast
                // gives null for any other control type.
                System.Web.UI.WebControls.Image img = (item["edit"].Controls[0] as System.Web.UI.WebControls.Image);
                // Clicking the edit icon calls the client-side showWin function with this row's
                // xUserID text.
                img.Attributes.Add("onclick", "showWin('" + item["xUserID"].Text + "')");
                img.Style.Add("cursor", "pointer");
            }
        }

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // The button value is parsed as an integer. Case 3 does nothing itself, and any
            // unlisted value is ignored, but every click still reaches the Rebind below.
            switch (Convert.ToInt32(e.Item.Value.Trim()))
            {
                case 8: //Remove
                    DeleteUsrGrp();
                    break;
                case 3: //Refresh
                    break;
            }

            grdUsrGrp.Rebind();
        }

        protected void tvMove_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            try
            {
                // The IDs of the rows checked in the grid; the list is empty when none are
                // checked, and it is passed on as is.
                List<long> usrGrpLst = GetSelectedUsrGrpList();

                IAdminManager aMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);

                // The target domain is the value of the clicked node in the move tree.
                aMgr.MoveUserGroupList(usrGrpLst, Convert.ToInt64(e.Node.Value.Trim()));

                // Uses the localized ResultMoved text when it exists, otherwise the built-in
                // English text, with {0} filled by the target domain's name.
                string hRetMsg = string.Format(((this.GetLocalResourceObject("ResultMoved") == null) ? 
                    "Selected user group(s) moved to {0} successfully." : 
                    this.GetLocalResourceObject("ResultMoved").ToString().Trim()), e.Node.Text.Trim());

                notification.SetNotification(hRetMsg,
                FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);

                // Clears the selection in the move tree so it shows no target before the next
                // move.
                e.Node.TreeView.UnselectAllNodes();
                grdUsrGrp.Rebind();
            }
            catch (FXCException fe)
            {
                HandleException(fe, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message,
                FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // Expects an argument such as "notification;ok;Saved", which gives status "ok" and
            // message "Saved".
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("notification"))
            {
                string[] aryNetResult = e.Argument.Trim().Split(';');
                // Only the third field becomes the message, so any text after a further ';' is
                // dropped.
                string retMessage = aryNetResult[2].ToString();
                string retStatus = aryNetResult[1].ToString();

                if (!string.IsNullOrWhiteSpace(retMessage))
                {
                    // Any status other than "ok", in any letter case, shows the delete icon.
                    if (retStatus.ToLower() == "ok")
                        notification.SetNotification(retMessage,
                            FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    else
                        notification.SetNotification(retMessage,
                            FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }

                // The grid is refreshed even when the message is blank.
                grdUsrGrp.Rebind();
            }
        }

        /***************************   Event Handler End   *****************************************/

        /***************************   Private Function Start   *****************************************/

        public static int TextWidth(string TheText)
        {
            System.Drawing.Font font = null;
            Graphics graphics = null;
            Bitmap destBmp = null;

            try
            {
                // The 1x1 bitmap exists only to supply a Graphics object for measuring; the width
                // is measured in 18-point Segoe UI, and a fractional width such as 123.7 is
                // truncated to 123.
                destBmp = new Bitmap(1, 1);
                graphics = Graphics.FromImage(destBmp);
                font = new System.Drawing.Font("Segoe UI", 18);
                int textWidth = (int)graphics.MeasureString(TheText, font).Width;

                return textWidth;
            }
            finally
            {
                destBmp.Dispose();
                font.Dispose();
                graphics.Dispose();
            }
        }

        private void DeleteUsrGrp()
        {
            try
            {
                List<long> usrGrpLst = GetSelectedUsrGrpList();

                IAdminManager aMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                aMgr.DeleteUserGroupList(usrGrpLst);

                // Uses the localized ResultDeleted text when it exists, otherwise the built-in
                // English text.
                string hRetMsg = ((this.GetLocalResourceObject("ResultDeleted") == null) ?
                    "Selected user group(s) deleted successfully." : 
                    this.GetLocalResourceObject("ResultDeleted").ToString().Trim());
                notification.SetNotification(hRetMsg,
                    FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXCException fe)
            {
                HandleException(fe, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message,
                FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        private List<long> GetSelectedUsrGrpList()
        {
            List<long> usrGrpLst = new List<long>();

            foreach (GridDataItem items in grdUsrGrp.SelectedItems)
            {
                // The xUserID column holds the group ID; the text is trimmed and then parsed as a
                // long.
                usrGrpLst.Add(Convert.ToInt64(items["xUserID"].Text.Trim()));
            }

            return usrGrpLst;
        }
        /***************************   Private Function   *****************************************/

    }
}
