/*
 * Lets an admin paste custom dialing rules and import them into a domain. On first load, the
 * domain tree inside the combo box is filled from the domain list XML. If the "did" query value
 * matches a node, that node is preselected and the combo is locked, so the import can only target
 * that domain. The toolbar's import button runs Import, which sends the trimmed text to the admin
 * manager and asks the client window to close with a success message.
 */
using System;
using SelreLio.Common;
using Telerik.Web.UI;
using FXC3.BP.IF.Dir;
using FXC3.BP;
using FXC3.Entity;
using FXC3.BP.IF.Retr;
using FXC3.BP.Retr;

namespace SelreLio.Admin.DmnSetting
{
    public partial class aImportDmnCustomRules : AdminManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!this.Page.IsPostBack)
                {
                    IXmlRetrieval retr = new XmlRetrieval(base.authUser.DomainID);

                    // The tree view sits inside the template of the combo's first item, so it has
                    // to be reached through FindControl rather than as a page field.
                    RadTreeView treeView = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                    treeView.LoadXml(retr.GetDomainList());
                    // A "did" that matches no node leaves the combo enabled and nothing selected,
                    // so the admin must pick a domain.
                    if (treeView.FindNodeByValue(Request.QueryString["did"]) != null)
                    {
                        treeView.FindNodeByValue(Request.QueryString["did"]).Selected = true;
                        ddlDomain.Enabled = false;
                    }
                }
            }
            catch (FXC3.FXCException fe)
            {
                base.HandleException(fe, this.notification);
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        private void Import()
        {
            try
            {
                IAdminManager mgr = ProviderBP.CreateAdminManager(base.authUser.UserID, base.authUser.IpAddress);
                // Convert.ToInt64 gives 0 when no domain is selected and "did" is absent, and throws
                // FormatException when it is not numeric; the general catch below shows that as a notification.
                RadTreeView treeView = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                // A node selected in the tree wins over the query string, and "did" is used only
                // when nothing is selected.
                string did = (treeView != null && treeView.SelectedNode != null) ? treeView.SelectedNode.Value : Request.QueryString["did"];
                mgr.ImportDmnCustomDialingRule(Convert.ToInt64(did), txtDialRule.Text.Trim());
                // The message falls back to English text when the resource is missing, and it is
                // placed inside single quotes in the closeWin script call.
                ajxManager.ResponseScripts.Add(string.Format("closeWin('{0}','ok')", (GetLocalResourceObject("ResultImport") == null ? "Custom dialing rules has been imported." : GetLocalResourceObject("ResultImport").ToString())));
            }
            catch (FXC3.FXCException fe)
            {
                base.HandleException(fe, this.notification);
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            RadToolBarButton btn = e.Item as RadToolBarButton;
            // Int32.Parse throws if the button value is not numeric; only value 4 does anything,
            // and other buttons are ignored here.
            Int32 value = Int32.Parse(btn.Value);

            //Import
            if (value == 4) Import();
        }
    }
}
