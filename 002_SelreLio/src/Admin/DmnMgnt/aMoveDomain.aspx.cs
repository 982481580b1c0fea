/*
 * Dialog page that moves the domain named by the "id" query value under a new parent picked from a
 * tree inside the ddlNPDmn combo box. On the first load it fills the tree, shows the domain's name
 * and current parent, preselects that parent, and sizes the dropdown the same way as the user
 * groups page. Save sends the move to the admin manager and queues a client closeWin script with
 * the id and a message, and Restore refills the fields from the stored domain. The "id" value must
 * parse as a long in both PopulateField and Save.
 */
using FXC3;
using FXC3.BL.UT;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.BP.Retr;
using FXC3.Entity;
using FXC3.Entity.Dir;
using SelreLio.Common;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using FXC3.Log;
using System.Drawing;
using FXC3.Secure;
using FXC3.BP;
using UT = FXC3.BL.UT;

namespace SelreLio.Admin.DmnMgnt
{
    public partial class aMoveDomain : AdminManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    // The domain list is built with XmlRetrieval directly, for the domain of the
                    // signed-in admin.
                    IXmlRetrieval xRetr = new XmlRetrieval(authUser.DomainID);
                    RadTreeView tvNPDmn = (RadTreeView)ddlNPDmn.Items[0].FindControl("tvNPDmn");
                    tvNPDmn.LoadXml(xRetr.GetDomainList());

                    // Must run after LoadXml, because it selects the current parent among the tree
                    // nodes just loaded.
                    PopulateField();

                    RadComboBox rcb = ddlNPDmn;
                    // The width starts at 155 and grows to the widest item text, plus 30 pixels of
                    // margin.
                    int dropDownWidth = 155;

                    foreach (RadComboBoxItem item in rcb.Items)
                    {
                        int tempWidth = TextWidth(item.Text);

                        if (tempWidth > dropDownWidth)
                        {
                            dropDownWidth = tempWidth;
                        }
                    }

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
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, 
                    FXCNotification.Position.TopRight, -5, 5);
            }
        }

        public static int TextWidth(string TheText)
        {
            System.Drawing.Font font = null;
            Graphics graphics = null;
            Bitmap destBmp = null;

            try
            {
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

        private void PopulateField()
        {
            RadTreeView tvNPDmn = (RadTreeView)ddlNPDmn.Items[0].FindControl("tvNPDmn");

            IObjRetrieval oRetr = ProviderBP.CreateObjRetrieval(authUser.UserID);
            Domain domain = oRetr.GetDomain(Convert.ToInt64(Request.QueryString["id"]));

            // The text boxes show the domain's own name and current parent name; the new parent
            // comes only from the tree.
            txtDmnNm.Text = domain.DomainName.ToString().Trim();
            txtCPDmn.Text = domain.ParentDomainName.ToString().Trim();

            // If the current parent is not among the tree nodes, no node is selected.
            if (tvNPDmn.FindNodeByValue(domain.ParentDomainID.ToString().Trim()) != null)
                tvNPDmn.FindNodeByValue(domain.ParentDomainID.ToString().Trim()).Selected = true;
        }

        private void Save()
        {
            try
            {
                RadTreeView tvNPDmn = (RadTreeView)ddlNPDmn.Items[0].FindControl("tvNPDmn");

                IAdminManager aMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                // The new parent is the tree's SelectedValue, so Save depends on a node being
                // selected.
                aMgr.MoveDomain(Convert.ToInt64(Request.QueryString["id"]), 
                    Convert.ToInt64(tvNPDmn.SelectedValue.Trim()));

                string hRetMsg = ((this.GetLocalResourceObject("ResultMoved") == null) ? 
                    "Domain is moved successfully." : 
                    this.GetLocalResourceObject("ResultMoved").ToString().Trim());
                // The closeWin call gets the moved domain's id, the message and 'ok', and the
                // ResponseScripts collection carries it back to the browser in the AJAX response.
                String rstScript = String.Format("closeWin('{0}', '{1}','ok')", 
                    Request.QueryString["id"].Trim(), hRetMsg);
                ajxManager.ResponseScripts.Add(rstScript);
            }
            catch (FXCException fe)
            {
                HandleException(fe, notification);
            }
            catch (System.Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete,
                    FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /**********************************   Private Function End   *****************************************/

        /********************    Event Handler    **********************************************/

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Button value 1 saves and 3 restores; any other value does nothing.
            switch (Convert.ToInt32(e.Item.Value))
            {
                case 1: //Save
                    Save();
                    break;

                case 3: //Restore
                    PopulateField();
                    break;
            }
        }

        /**************************   Event Handler End   *********************************************/
    }
}
