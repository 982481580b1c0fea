/*
 * Edits a mapping from an external email domain to a directory domain, with sub-domain search,
 * anonymous user and active settings. The domain picker is a RadTreeView inside the first item of
 * ddlDomain, filled from the XML domain list on first load and found the same way by each method
 * that reads or selects it. The mapping id travels in hfMapID. It is set from the query string
 * when editing, overwritten by the id Save returns, and cleared by ResetField, so a Save after a
 * reset creates a new mapping.
 */
using SelreLio.Common.UserControl;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Cfg;
using FXC3.Entity.Dir;
using System;
using Telerik.Web.UI;

namespace SelreLio.Admin.GlobalSetting
{
    public partial class EmailMappingSetting : AdminManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    IXmlRetrieval xmlRet = ProviderBP.CreateXmlRetrieval(authUser.DomainID);
                    // The tree sits in the combo's first item, so it is looked up by its id inside
                    // that item.
                    RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                    tvDomain.LoadXml(xmlRet.GetDomainList());
                    // The signed-in user's domain is preselected when it is in the list; otherwise
                    // no node is selected.
                    if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null) tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                    
                    if (Request.QueryString["id"] != null)
                    {
                        hfMapID.Value = Request.QueryString["id"];
                        PopulateField();
                    }
                }

            }
            catch (FXC3.FXCException fxce)
            {
                HandleException(fxce, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void PopulateField()
        {
            try
            {
                IObjRetrieval ret = ProviderBP.CreateObjRetrieval(authUser.UserID);
                // Reads the id from the query string, not hfMapID, so it reloads the mapping the
                // page was opened with.
                EmailMap em = ret.GetEmailMap(int.Parse(Request.QueryString["id"]));

                txtExtDomain.Text = em.ExtDomain;
                
                RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                // A domain missing from the tree leaves the earlier selection in place.
                if (tvDomain.FindNodeByValue(em.DomainID.ToString()) != null) tvDomain.FindNodeByValue(em.DomainID.ToString()).Selected = true;
                ddlMapUsrSub.SelectedValue = Convert.ToInt32(em.IsAllowSubDomainSearch).ToString();

                ddlAnon.SelectedValue = Convert.ToInt32(em.IsAllowAnonymousUser).ToString();
                // The anonymous user's id goes into hfAssignAnonID only when a name is set, and
                // Save sends AnonymousUserID only when that field has a value.
                if (String.IsNullOrEmpty(em.AnonymousUser)) txtAssignAnon.Text = "";
                else
                {
                    txtAssignAnon.Text = em.AnonymousUser;
                    hfAssignAnonID.Value = em.AnonymousUserID.ToString();
                }

                ddlActvMapping.SelectedValue = Convert.ToInt32(em.IsActive).ToString();
            }
            catch (FXC3.FXCException fxce)
            {
                HandleException(fxce, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        private void ResetField()
        {
            txtExtDomain.Text = "";
            hfMapID.Value = "";

            RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
            if (tvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null) tvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
            // Defaults for a new mapping: sub-domain search, anonymous users and active are all
            // set to "1".
            ddlMapUsrSub.SelectedValue = "1";

            ddlAnon.SelectedValue = "1";
            txtAssignAnon.Text = "";
            hfAssignAnonID.Value = "";

            ddlActvMapping.SelectedValue = "1";
        }

        private void Save(int val)
        {
            try
            {
                RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");

                // DomainID comes from the tree's selected node; if none is selected, SelectedNode
                // is null and the general catch shows the error.
                EmailMap em = new EmailMap
                {
                    ExtDomain = txtExtDomain.Text.Trim(),
                    IsActive = Convert.ToBoolean(Convert.ToInt16(ddlActvMapping.SelectedValue.Trim())),
                    DomainID = Convert.ToInt64(tvDomain.SelectedNode.Value),
                    IsAllowSubDomainSearch = Convert.ToBoolean(Convert.ToInt16(ddlMapUsrSub.SelectedValue.Trim())),
                    IsAllowAnonymousUser = Convert.ToBoolean(Convert.ToInt16(ddlAnon.SelectedValue.Trim()))
                };

                if (!String.IsNullOrWhiteSpace(hfAssignAnonID.Value.Trim())) em.AnonymousUserID = Int64.Parse(hfAssignAnonID.Value.Trim());
                // A set hfMapID makes this an update of that mapping; an empty one means a new
                // mapping.
                if (!String.IsNullOrWhiteSpace(hfMapID.Value)) em.MapID = int.Parse(hfMapID.Value);

                string result = (GetLocalResourceObject("ResultSaved") == null) ? "Email mapping is saved." : GetLocalResourceObject("ResultSaved").ToString();

                IAdminManager admMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                int mID = admMgr.SaveEmailMap(em);
                // Storing the returned id means a second Save on the same page updates rather than
                // inserts.
                hfMapID.Value = mID.ToString();
                ajxManager.ResponseScripts.Add(String.Format("closeWin({0}, '{1}','ok')", val, result));
                notification.SetNotification(result, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXC3.FXCException fxce)
            {
                HandleException(fxce, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            switch (Convert.ToInt32(e.Item.Value))
            {
                // Save passes 0 to closeWin and Save And Close passes 1; refresh clears the form
                // for a new mapping or reloads the stored one.
                case 1: Save(0); break;
                case 2: Save(1); break;
                case 3: if (Request.QueryString["id"] == null) ResetField(); else PopulateField(); break;
            }
        }
    }
}
