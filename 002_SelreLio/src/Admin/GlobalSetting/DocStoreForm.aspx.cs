/*
 * Shows and saves the settings of one document store, loaded through the retrieval service and
 * saved through the admin manager. The store id comes from the query string when editing. For a
 * new store, the id returned by the first Save is kept in ViewState so later saves update it. A
 * blank password on an existing store is filled from the stored record before saving.
 */
using SelreLio.Common.UserControl;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Doc;
using FXC3.Entity.Dir;
using System;
using Telerik.Web.UI;

namespace SelreLio.Admin.GlobalSetting
{
    public partial class DocStoreForm : AdminManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    if (Request.QueryString["id"] != null)
                    {
                        int iID = Convert.ToInt32(Request.QueryString["id"]);
                        // Ids 101 through 106 get a read-only label; other ids and new stores
                        // leave it editable.
                        if (iID >= 101 && iID <= 106) txtLabel.ReadOnly = true;
                        
                        // Without an id in the query string the form starts empty.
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
                // The id is read from the query string on each call, so this is only reached when
                // one is present.
                DocStore ds = ret.GetDocStore(int.Parse(Request.QueryString["id"]));

                txtName.Text = ds.Name;
                txtLabel.Text = ds.Label;
                txtDesc.Text = ds.Description;
                txtRootPath.Text = ds.AddrRootPath;
                txtAddrMask.Text = ds.AddrMaskPath;
                txtUsrName.Text = ds.LoginName;
                ddlEncrypt.SelectedValue = Convert.ToInt32(ds.IsEncrypted).ToString();
                // txtPwd is not loaded here; a password left blank at save time keeps the stored
                // one.
                hfPwd.Value = String.Empty;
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
            txtName.Text = "";
            txtLabel.Text = "";
            txtDesc.Text = "";
            txtRootPath.Text = "";
            txtAddrMask.Text = "";
            txtUsrName.Text = "";
            txtPwd.Text = "";
            // Clearing the kept id makes the next Save create a store, since StorageID then falls
            // back to 0.
            ViewState["id"] = null;

            ddlEncrypt.SelectedValue = "1";
        }

        private void Save(int val)
        {
            try
            {
                DocStore ds = new DocStore()
                {
                    Name = txtName.Text.Trim(),
                    Label = txtLabel.Text.Trim(),
                    AddrRootPath = txtRootPath.Text.Trim(),
                    AddrMaskPath = txtAddrMask.Text.Trim(),
                    Description = txtDesc.Text.Trim(),
                    LoginName = txtUsrName.Text.Trim(),
                    LoginPwd = txtPwd.Text.Trim(),
                    IsEncrypted = Convert.ToBoolean(Convert.ToInt16(ddlEncrypt.SelectedValue.ToString()))
                };
                // Without an id in the query string, StorageID is the one a first Save kept, else 0.
                ds.StorageID = (Request.QueryString["id"] != null) ? int.Parse(Request.QueryString["id"]) : (int)(ViewState["id"] ?? 0);
                // Leaving the password blank on an existing store keeps its current password, read
                // back from the stored record; a new store with StorageID 0 saves the blank value.
                if (String.IsNullOrEmpty(ds.LoginPwd) && ds.StorageID > 0)
                {
                    IObjRetrieval ret = ProviderBP.CreateObjRetrieval(authUser.UserID);
                    DocStore stored = ret.GetDocStore(ds.StorageID);
                    if (stored != null) ds.LoginPwd = stored.LoginPwd;
                }
                
                string result = (GetLocalResourceObject("ResultSaved") == null) ? "Document store is saved." : GetLocalResourceObject("ResultSaved").ToString();

                IAdminManager admMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                // The returned id is used by later saves on this page when no id came in the query
                // string.
                ViewState["id"] = admMgr.SaveDocStore(ds);
                notification.SetNotification(result, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                ajxManager.ResponseScripts.Add(String.Format("closeWin({0}, '{1}','ok')", val, result));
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
            int tlbID = Convert.ToInt32(e.Item.Value);
            switch (tlbID)
            {
                // The toolbar value itself is passed to closeWin: 1 for Save, 2 for Save And
                // Close.
                case 1: Save(tlbID);  break;
                case 2: Save(tlbID); break;
                // Refresh clears the form for a new store, or reloads the stored values when
                // editing.
                case 3: if (Request.QueryString["id"] == null) ResetField(); else PopulateField(); break;
            }
        }
    }
}
