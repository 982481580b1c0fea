/*
 * Edits one entry of a tracking dictionary in a popup page. On first load the id query string
 * value is kept in a hidden field, and the form is filled from the stored entry or cleared when
 * there is no ID. Save builds a dictionary value from the form and the dictID query string, stores
 * it through the admin manager and queues a browser script that closes the window with a success
 * message.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using FXC3;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.BP.Retr;
using FXC3.Entity;
using Telerik.Web.UI;
using Telerik.Web.UI.Calendar;
using System.Web;

namespace SelreLio.Admin.DmnSetting
{
    public partial class Admin_DmnSetting_TrackEntry : AdminManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The hidden field carries the entry ID across postbacks; empty means no existing
                // entry is being edited.
                if (Request.QueryString["id"] != null) hfEntryID.Value = Request.QueryString["id"].Trim();

                PopulateField();
            }
        }

        private void PopulateField()
        {
            try
            {
                // With no entry ID the form is cleared and the first entry type is selected.
                if (string.IsNullOrWhiteSpace(hfEntryID.Value.Trim()))
                {
                    txtAutoNum.Text = string.Empty;
                    txtEntryVal.Text = string.Empty;
                    txtEntryNm.Text = string.Empty;
                    txtIncrementBy.Text = string.Empty;
                    ddlEntryType.SelectedIndex = 0;
                    return;
                }

                IObjRetrieval obj = FXC3.BP.ProviderBP.CreateObjRetrieval(authUser.UserID);
                // A null result leaves the fields as they are.
                FXC3.Entity.Cfg.TrackDictValue val = obj.GetTrackDictionaryEntry(Convert.ToInt32(Request.QueryString["id"].Trim()));

                if (val == null) return;

                txtEntryNm.Text = val.EntryName;
                txtEntryVal.Text = val.EntryValue;
                ddlEntryType.SelectedValue = val.EntryTypeID.ToString();
                txtIncrementBy.Text = val.IncrementBy.ToString();
                txtAutoNum.Text = val.EntryAutoNumber.ToString();
            }
            catch (FXCException fee) { HandleException(fee, notification); }
            catch (Exception ex) { notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5); }
        }

        private void Save()
        {
            try
            {
                IAdminManager adm = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                // When the first entry type is selected, auto number and increment are stored as 0
                // whatever the boxes hold; otherwise both must parse as integers. DictID must come
                // from the query string, and an empty hidden field gives DictValueID 0.
                FXC3.Entity.Cfg.TrackDictValue track = new FXC3.Entity.Cfg.TrackDictValue()
                {
                    EntryName = txtEntryNm.Text.Trim()
                    ,EntryValue = txtEntryVal.Text.Trim()
                    ,EntryTypeID = Convert.ToInt32(ddlEntryType.SelectedValue.Trim())
                    ,EntryAutoNumber = (ddlEntryType.SelectedIndex == 0)? 0 : Convert.ToInt32(txtAutoNum.Text.Trim())
                    ,IncrementBy = (ddlEntryType.SelectedIndex == 0) ? 0 : Convert.ToInt32(txtIncrementBy.Text.Trim())
                    ,DictID = Convert.ToInt32(Request.QueryString["dictID"].Trim())
                    ,DictValueID = string.IsNullOrWhiteSpace(hfEntryID.Value.Trim()) == true ? 0 : Convert.ToInt32(hfEntryID.Value.Trim())
                };

                adm.SaveTrackDictEntry(track);
                // Runs only after a successful save: CloseWin receives the message and the ok
                // result and runs in the browser when the AJAX response arrives.
                ajxManager.ResponseScripts.Add(string.Format("CloseWin('{0}','ok')", (GetLocalResourceObject("ResultSaved") == null ? "Dictionary entry is saved." : GetLocalResourceObject("ResultSaved").ToString()))); 
            }
            catch (FXCException fee) { HandleException(fee, notification); }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Value 2 saves and 3 reloads the form from storage, discarding unsaved edits.
            int id = Convert.ToInt32(e.Item.Value.Trim());
            if (id == 2) //Save
            {
                Save();
            }
            else if (id == 3) //Refresh
            {
                PopulateField();
            }
        }
    }
}
