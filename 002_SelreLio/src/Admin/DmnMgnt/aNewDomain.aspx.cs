/*
 * Dialog page that creates a domain under a parent picked from a tree inside the ddlPDmn combo
 * box. On the first load it fills the tree and preselects the node whose value equals the "id"
 * query text. Save builds a Domain from the name and description boxes and the selected node, gets
 * the new ID back from SaveDomain, and queues a client closeWin script with that ID. Restore only
 * reselects the query-string parent and leaves the text boxes as they are.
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
using FXC3.Secure;
using FXC3.BP;
using UT = FXC3.BL.UT;

namespace SelreLio.Admin.DmnMgnt
{
    public partial class aNewDomain : AdminManagementBase
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    IXmlRetrieval xRetr = new XmlRetrieval(authUser.DomainID);
                    RadTreeView tvPDmn = (RadTreeView)ddlPDmn.Items[0].FindControl("tvPDmn");
                    tvPDmn.LoadXml(xRetr.GetDomainList());

                    // The raw "id" query text is compared with the node values as is, with no
                    // parsing or trimming.
                    if (tvPDmn.FindNodeByValue(Request.QueryString["id"]) != null)
                        tvPDmn.FindNodeByValue(Request.QueryString["id"]).Selected = true;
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

        /**********************************   Private Function Start   *****************************************/

        private void Save()
        {
            try
            {
                RadTreeView tv = (RadTreeView)ddlPDmn.Items[0].FindControl("tvPDmn");

                // Name and description are trimmed, and ParentDomainID is parsed from the selected
                // node's value.
                Domain domain = new Domain()
                {
                    DomainName = txtDmnNm.Text.Trim(),
                    Description = txtDmnDesc.Text.Trim(),
                    ParentDomainID = Convert.ToInt64(((ControlItem)tv.SelectedNode).Value.Trim())
                };

                IAdminManager aMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                // SaveDomain returns the ID of the new domain, which is passed to closeWin in
                // place of the query id.
                long domainId = aMgr.SaveDomain(domain);

                string hRetMsg = ((this.GetLocalResourceObject("ResultCreated") == null) ? 
                    "New domain created successfully." : 
                    this.GetLocalResourceObject("ResultCreated").ToString().Trim());
                String rstScript = String.Format("closeWin('{0}', '{1}','ok')", 
                    domainId.ToString(), hRetMsg);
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
            switch (Convert.ToInt32(e.Item.Value))
            {
                case 1: //Save
                    Save();
                    break;

                case 3: //Restore
                    // Only the parent selection is reset here, using the same matching rule as on
                    // the first load.
                    RadTreeView tvPDmn = (RadTreeView)ddlPDmn.Items[0].FindControl("tvPDmn");

                    if (tvPDmn.FindNodeByValue(Request.QueryString["id"]) != null)
                        tvPDmn.FindNodeByValue(Request.QueryString["id"]).Selected = true;

                    break;
            }
        }

        /**************************   Event Handler End   *********************************************/

    }
}
