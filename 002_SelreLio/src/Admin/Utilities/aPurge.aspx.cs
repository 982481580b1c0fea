/*
 * Lets an admin view and edit the purge profile of one domain at a time. On the first request it
 * loads the domain tree from an XML list, preselects the signed-in user's own domain and fills the
 * form from that domain's stored profile. Clicking another node in the tree refills the form for
 * that domain. The toolbar builds a PurgeProfile from the form and either saves it for the
 * selected domain or applies it to all domains. The hidden field hfPurgeID carries the loaded
 * profile's ID through to Save, and holds 0 when the domain has no profile yet.
 */
using FXC3.Entity.Cfg;
using FXC3.Entity.Dir;
using FXC3.Common;
using FXC3.BP;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using Telerik.Web.UI;
namespace SelreLio.Admin.Utilities
{
    public partial class aPurge : AdminManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    var objret = ProviderBP.CreateXmlRetrieval(authUser.DomainID);
                    // The tree view sits inside the first item of the domain combo box, so it has
                    // to be found by ID there rather than used as a page field.
                    var tn = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                    tn.LoadXml(objret.GetDomainList());
                    // Nothing is selected when the user's own domain is not in the tree, so
                    // PopulateField is then called with whatever SelectedValue the tree reports.
                    if (tn.FindNodeByValue(authUser.DomainID.ToString()) != null) tn.FindNodeByValue(authUser.DomainID.ToString()).Selected = true;
                    PopulateField(tn.SelectedValue);
                }
            }
            catch (FXC3.FXCException fe)
            {
                HandleException(fe, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void PopulateField(string dmnID)
        {
            try
            {
                var objret = ProviderBP.CreateObjRetrieval(authUser.UserID);
                PurgeProfile prg = objret.GetPurgeProfile(long.Parse(dmnID));
                if (prg != null)
                {
                    ddlPrgAction.SelectedValue = prg.PurgeType;
                    // PurgeTime is stored as a four-digit 24-hour string, so "0230" becomes 02:30
                    // in the picker; a null or empty value leaves the picker as it was.
                    if (prg.PurgeTime != "" && prg.PurgeTime != null) tpStartPrg.SelectedDate = DateTime.ParseExact(prg.PurgeTime, "HHmm", CultureInfo.InvariantCulture);
                    txtPrgOlder.Text = prg.PurgeDay.ToString();
                    // IsActive is turned into "1" or "0" to match the values of the enable
                    // drop-down, which Save turns back into a bool.
                    ddlEnable.SelectedValue = Convert.ToInt32(prg.IsActive).ToString();
                    ddlPrgExtDwlOpt.SelectedValue = prg.PurgeDownloadOption.ToString();
                    // DateTime.MinValue means no purge has run, so the label stays blank; any
                    // other value is stored in UTC and is shown as a date in the user's time zone.
                    lblLastPrgVal.Text = prg.LastPurgeDate == DateTime.MinValue ? "" : TimeZoneInfo.ConvertTimeFromUtc(prg.LastPurgeDate,authUser.TimezoneInfo).ToShortDateString();
                    if (!string.IsNullOrWhiteSpace(prg.PurgeID.ToString())) hfPurgeID.Value = prg.PurgeID.ToString();
                    else hfPurgeID.Value = "0";
                }
                else
                {
                    // These are the defaults when the domain has no profile: ID 0, a start time of
                    // midnight and 999 days.
                    hfPurgeID.Value = "0";
                    tpStartPrg.SelectedTime = new TimeSpan(0, 0, 0);
                    txtPrgOlder.Value = 999;
                }
            }
            catch (FXC3.FXCException fe)
            {
                HandleException(fe, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        private void Save(int val)
        {
            var tn = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
            PurgeProfile prg = new PurgeProfile()
            {
                DomainID = Convert.ToInt64(tn.SelectedValue.Trim()),
                PurgeType = ddlPrgAction.SelectedValue.Trim(),
                PurgeDay = Convert.ToInt32(txtPrgOlder.Text.Trim()),
                IsActive = Convert.ToBoolean(Convert.ToInt16(ddlEnable.SelectedValue.Trim())),
                PurgeDownloadOption = Convert.ToInt32(ddlPrgExtDwlOpt.SelectedValue.Trim())
            };
            // A time must be picked here, because .Value throws when SelectedDate is null.
            var sel = tpStartPrg.SelectedDate.Value;
            // Only the time part is kept, in the same format that PopulateField parses, so 14:05
            // is stored as "1405".
            prg.PurgeTime = sel.ToString("HHmm");
            prg.PurgeID = Convert.ToInt32(hfPurgeID.Value);
            var objadm = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
            string x;
            // A value of 1 saves the profile for the selected domain only, and any other value
            // applies it to every domain. The message comes from a local resource, with an English
            // text used when that resource is missing.
            if (val == 1)
            {
                objadm.SavePurgeProfile(prg);    
                 x = ((GetLocalResourceObject("ResultSaved") == null) ? "Setting is updated." : GetLocalResourceObject("ResultSaved").ToString()); }
            else
            {
                objadm.ApplyAllPurgeProfile(prg);
                 x = ((GetLocalResourceObject("ResultSavedAll") == null) ? "Setting is applied to all domains." : GetLocalResourceObject("ResultSavedAll").ToString());
            }
            
            notification.SetNotification(x, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);         
        }
        protected void tvDomain_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            try
            {
                PopulateField(e.Node.Value);
            }
            catch (FXC3.FXCException fe)
            {
                HandleException(fe, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Toolbar item values 1 and 2 map to the two save modes, and any other value does
            // nothing.
            switch (Convert.ToInt32(e.Item.Value))
            {
                case 1: Save(1); break;
                case 2: Save(2); break;
                default: break;
            }
        }
    }
}
