/*
 * Creates or edits a network printer definition, runs test prints from the form and saves the
 * result. An id query string value puts the page in edit mode. On first load the lookup lists are
 * filled, and then either that printer is loaded into the form or the user's own domain is
 * preselected. The toolbar drives the rest. Save builds a Printer from the whole form and passes
 * it to the admin manager, Test Print builds a partial Printer the same way and saves nothing, and
 * Refresh reloads the stored printer or restores the defaults. Save and Test Print share one rule
 * for a blank password field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

using FXC3.BL.UT;
using FXC3.BL;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Cfg;

namespace SelreLio.Admin.GlobalSetting
{
    public partial class PrinterSetting : AdminManagementBase
    {
        #region Method_Event

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    // The domain tree sits inside the first item of the domain combo box. It is
                    // filled from the domain list XML that is retrieved for the signed-in user's
                    // domain.
                    IXmlRetrieval xmlRetrieval = new FXC3.BP.Retr.XmlRetrieval(authUser.DomainID);
                    RadTreeView rtvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                    rtvDomain.LoadXml(xmlRetrieval.GetDomainList());

                    // All lookup lists are filled before PopulateField runs, because that method
                    // picks entries by SelectedValue and needs the items to exist already.
                    ddlPaperSize.LoadXml(Localize.PaperKindXml());

                    IDictionary visibilityDic = Localize.VisibilityList(FXC3.BL.Data.DataRetrieval.GetUserDataSources(authUser.UserID, FXC3.BL.Data.RetrieveTypes.WcfDMS));
                    ddlVisibility.DataSource = visibilityDic;
                    ddlVisibility.DataBind();

                    // This is the default banner text with $$...$$ placeholder tokens. Reset
                    // writes the same text, so the two copies must be changed together.
                    txtBannerPg.Text = "-----------------------------------------\n--  WelsaRix Network Print Job\n--\n--  User:   $$USER.USERNAME$$\n--  Domain: $$USER.DOMAIN_NAME$$\n--  Name:   $$USER.DISPLAY_NAME$$\n--  Date:   $$UTIL.DATE_TIME$$\n-----------------------------------------";

                    //if edit display the current domain's details
                    if (Request.QueryString["id"] != null)
                        PopulateField();
                    else
                    {
                        // The user's own domain is selected only when its node exists in the tree;
                        // otherwise no domain is selected.
                        if (rtvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                            rtvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                    }
                }
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                // Exceptions other than FXCException propagate out of the page.
                throw (ex);
            }
        }

        private void PopulateField()
        {
            try
            {

                IObjRetrieval objRetrieval = ProviderBP.CreateObjRetrieval(authUser.UserID);
                // The query id is parsed with int.Parse, so a non-numeric id throws, and the
                // general catch shows that error as a notification.
                Printer printer = objRetrieval.GetPrinter(int.Parse(Request.QueryString["id"]));


                RadTreeView rtvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");

                // The printer's domain is selected only if the tree holds that node. The stored
                // network password is not copied into the form; ResolveNetworkUserPwd supplies it
                // later if the field stays blank.
                if (rtvDomain.FindNodeByValue(printer.DomainID.ToString()) != null)
                    rtvDomain.FindNodeByValue(printer.DomainID.ToString()).Selected = true;

                txtPrinterLbl.Text = printer.Label;
                txtDesc.Text = printer.Description;
                // IsActive goes through Int16 and becomes the text 1 or 0, which matches the combo
                // values that Save turns back into a bool. AllowBannerPage below does the same
                // through Int32.
                ddlActv.SelectedValue = Convert.ToInt16(printer.IsActive).ToString();

                ddlVisibility.SelectedValue = printer.VisibilityID.ToString();


                txtServerNm.Text = printer.ServerName;
                txtPrinterNm.Text = printer.Name;
                ddlPaperSize.SelectedValue = printer.PageSize.ToString();
                ddlFontNm.SelectedValue = printer.FontName;
                ddlFontSz.SelectedValue = printer.FontSize.ToString();
                ddlFontWgt.SelectedValue = printer.FontWeight.ToString();
                ddlAllowBanner.SelectedValue = Convert.ToInt32(printer.AllowBannerPage).ToString();
                txtHMargin.Text = printer.HorizontalMargin;
                txtVMargin.Text = printer.VerticalMargin;

                txtConnDmn.Text = printer.NetworkDomain;
                txtConnUsrNm.Text = printer.NetworkUserName;
                txtBannerPg.Text = printer.BannerPageValue;
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete,
                            FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Restores the defaults for a new printer, and Refresh calls this when there is no id. The
        /// defaults are the user's domain, visibility 1, Custom paper, Arial at size 10 and weight
        /// 700, banner allowed, 0.20 margins, an empty password and the default banner text.
        /// </summary>
        private void Reset()
        {
            RadTreeView rtvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");

            if (rtvDomain.FindNodeByValue(authUser.DomainID.ToString()) != null)
                rtvDomain.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;

            txtPrinterLbl.Text = "";
            txtDesc.Text = "";
            ddlVisibility.SelectedValue = "1";
            txtServerNm.Text = "";
            txtPrinterNm.Text = "";
            ddlPaperSize.SelectedValue = "Custom";
            ddlFontNm.SelectedValue = "Arial";
            ddlFontSz.SelectedValue = "10";
            ddlFontWgt.SelectedValue = "700";
            ddlAllowBanner.SelectedValue = "1";
            txtHMargin.Text = "0.20";
            txtVMargin.Text = "0.20";

            txtConnDmn.Text = "";
            txtConnUsrNm.Text = "";
            txtConnPwd.Text = "";
            txtBannerPg.Text = "-----------------------------------------\n--  WelsaRix Network Print Job\n--\n--  User:   $$USER.USERNAME$$\n--  Domain: $$USER.DOMAIN_NAME$$\n--  Name:   $$USER.DISPLAY_NAME$$\n--  Date:   $$UTIL.DATE_TIME$$\n-----------------------------------------";
        }

        #region printer

        private void Save()
        {
            try
            {
                //get Domain
                RadTreeView rtvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");

                Printer printer = new Printer();

                // The domain is taken from the tree's selected node, so a node must be selected
                // before saving.
                printer.DomainID = Convert.ToInt64(rtvDomain.SelectedNode.Value.Trim());
                printer.Label = txtPrinterLbl.Text.Trim();
                // The combo values are the text 1 or 0, converted to Int16 and then to bool, so 1
                // gives true and 0 gives false. The banner flag below follows the same rule.
                printer.IsActive = Convert.ToBoolean(Convert.ToInt16(ddlActv.SelectedValue.Trim()));
                printer.VisibilityID = Convert.ToInt32(ddlVisibility.SelectedValue.Trim());

                printer.ServerName = txtServerNm.Text.Trim();
                printer.Name = txtPrinterNm.Text.Trim();
                printer.PageSize = ddlPaperSize.SelectedValue.Trim();
                printer.FontName = ddlFontNm.SelectedValue.Trim();
                printer.FontSize = Convert.ToInt32(ddlFontSz.SelectedValue.Trim());
                printer.FontWeight = Convert.ToInt32(ddlFontWgt.SelectedValue.Trim());
                printer.HorizontalMargin = txtHMargin.Text.Trim();
                printer.VerticalMargin = txtVMargin.Text.Trim();

                printer.NetworkDomain = txtConnDmn.Text.Trim();
                printer.NetworkUserName = txtConnUsrNm.Text.Trim();
                // A blank password field does not clear the stored password in edit mode; see
                // ResolveNetworkUserPwd.
                printer.NetworkUserPwd = ResolveNetworkUserPwd();

                printer.AllowBannerPage = Convert.ToBoolean(Convert.ToInt16(ddlAllowBanner.SelectedValue.Trim()));
                printer.BannerPageValue = txtBannerPg.Text.Trim();
                printer.Description = txtDesc.Text.Trim();

                // PrinterID is 0 when the page was opened without an id. When editing it is the
                // parsed id, the same one the form was loaded from.
                printer.PrinterID = (Request.QueryString["id"] != null) ? int.Parse(Request.QueryString["id"]) : 0;

                // The message is the page resource ResultSaved, with a fixed English fallback when
                // that resource is missing.
                string resultStr = this.GetLocalResourceObject("ResultSaved") == null ? "Network printer is saved." :
                    this.GetLocalResourceObject("ResultSaved").ToString();

                IAdminManager adminManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                adminManager.SavePrinter(printer);

                // On success the page shows no notification of its own. Instead it sends a client
                // script that calls closeWin with the message and the type ok.
                ajxManager.ResponseScripts.Add(string.Format("closeWin('{0}','ok')", resultStr));
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete,
                            FXCNotification.Position.TopRight, -5, 5);
            }

        }

        private void TestPrint()
        {
            try
            {
                // Only the fields needed to reach the printer and lay out the page are set. Label,
                // domain, fonts, banner and visibility are left unset, and nothing is saved.
                Printer printer = new Printer();

                printer.Name = txtPrinterNm.Text.Trim();
                printer.PageSize = ddlPaperSize.SelectedValue.Trim();
                printer.VerticalMargin = txtVMargin.Text.Trim();
                printer.HorizontalMargin = txtHMargin.Text.Trim();
                printer.ServerName = txtServerNm.Text.Trim();
                printer.NetworkDomain = txtConnDmn.Text.Trim();
                printer.NetworkUserName = txtConnUsrNm.Text.Trim();
                printer.NetworkUserPwd = ResolveNetworkUserPwd();


                IAdminManager adminManager = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                adminManager.TestPrinting(printer);

                // The message is the page resource ResultTestPrint, with a fixed English fallback
                // when that resource is missing.
                notification.SetNotification(this.GetLocalResourceObject("ResultTestPrint") == null ? "Test Print is successful." :
                    this.GetLocalResourceObject("ResultTestPrint").ToString(), FXCNotification.icon.ok,
                        FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete,
                            FXCNotification.Position.TopRight, -5, 5);
            }

        }

        /// <summary>
        /// Returns the trimmed password field. If it is blank and an id is present, the stored
        /// printer is fetched again and its password is used instead. For example, editing printer
        /// 7 with an empty field keeps printer 7's stored password, while a new printer with an
        /// empty field gets an empty string.
        /// </summary>
        private string ResolveNetworkUserPwd()
        {
            string pwd = txtConnPwd.Text.Trim();
            if (pwd.Length == 0 && Request.QueryString["id"] != null)
            {
                IObjRetrieval objRetrieval = ProviderBP.CreateObjRetrieval(authUser.UserID);
                pwd = objRetrieval.GetPrinter(int.Parse(Request.QueryString["id"])).NetworkUserPwd;
            }
            return pwd;
        }
        #endregion

        #endregion

        #region Control_Event
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // The button values 1, 10 and 3 map to Save, Test Print and Refresh, and any other
            // value does nothing. Each value must be numeric text.
            switch (Convert.ToInt32(e.Item.Value))
            {
                case 1: // Save
                    Save();
                    break;
                case 10: // print Now
                    TestPrint();
                    break;

                case 3: // Refresh
                    // In edit mode Refresh reloads the stored printer and overwrites unsaved
                    // edits; without an id it restores the defaults.
                    if (Request.QueryString["id"] != null)
                    {
                        PopulateField();
                    }
                    else
                    {
                        Reset();
                    }
                    break;
            }
        }
        #endregion
    }
}
