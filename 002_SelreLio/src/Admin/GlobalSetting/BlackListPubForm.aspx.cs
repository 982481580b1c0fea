/*
 * Edits a blacklist publication and its list of dial-string entries in one form. The entry list
 * lives in ViewState through BleList: PopulateField loads it from the retrieval service, the grid
 * binds to it, and the add, update and delete buttons change it without calling the server.
 * Entries added here carry BLpID -1 and are keyed as "S" plus their Seq, while loaded entries are
 * keyed by BLeID. The grid command and the update button share that key through hfBLeID. Save
 * sends the publication from GetBLPub together with the whole list to SaveBLPub, and hfBLpID keeps
 * the publication id between postbacks.
 */
using SelreLio.Common.UserControl;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Cfg;
using FXC3.Entity.Dir;
using System;
using System.Collections.Generic;
using Telerik.Web.UI;

namespace SelreLio.Admin.GlobalSetting
{
    public partial class BlackListPubForm : AdminManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    grdBLPub.PageSize = authUser.DefaultPageSize;
                    // Copying the id into a hidden field lets PopulateField, GetBLPub and Save
                    // find it on later postbacks; without it the form treats the publication as
                    // new.
                    if (Request.QueryString["id"] != null) hfBLpID.Value = Request.QueryString["id"];

                    PopulateField();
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
            if (String.IsNullOrWhiteSpace(hfBLpID.Value.Trim()))
            {
                txtName.Text = String.Empty;
                txtCreator.Text = authUser.UserName;
                txtDesc.Text = String.Empty;

                ddlActv.SelectedIndex = 0;
            }
            else
            {
                try
                {
                    // A non-numeric id makes Convert.ToInt64 throw, which lands in the general
                    // catch and shows the message instead of loading.
                    long blPubID = Convert.ToInt64(hfBLpID.Value.Trim());

                    IObjRetrieval ret = ProviderBP.CreateObjRetrieval(authUser.UserID);
                    BlackListPub objBL = ret.GetBLPub(blPubID);

                    txtName.Text = objBL.Name;
                    txtCreator.Text = objBL.Creator;
                    txtDesc.Text = objBL.Description;
                    // IsActive is written as "0" or "1" to match the combo values, e.g. true
                    // becomes 1 and then "1".
                    ddlActv.SelectedValue = Convert.ToInt32(objBL.IsActive).ToString();
                    ddlMsgType.SelectedValue = objBL.MsgTypeID.ToString();

                    // Replaces the ViewState list with the stored entries, so entries added on the
                    // page before a refresh are dropped.
                    BleList = ret.GetBLEntryList(blPubID);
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
            // Rebinding in both branches makes the grid call NeedDataSource and show the current
            // BleList.
            grdBLPub.Rebind();
        }

        private List<BlackListEntry> BleList
        {
            get
            {
                Object obj = ViewState["BLList"];
                // With nothing in ViewState a new empty list comes back that is not stored, so
                // callers that add to it must assign it back through the setter.
                if (obj == null) return new List<BlackListEntry>();

                List<BlackListEntry> blList = (List<BlackListEntry>)obj;
                return blList;
            }
            set { ViewState["BLList"] = value; }
        }

        private void Save(int val)
        {
            try
            {
                string result;

                IAdminManager admMgr = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                // The publication and all its entries go to the service in one call, which returns
                // the publication's id.
                long blpID = admMgr.SaveBLPub(GetBLPub(), BleList);
                // Only a new publication takes the returned id, so later saves from this page
                // carry BLpID and update the same record.
                if (String.IsNullOrWhiteSpace(hfBLpID.Value.Trim())) hfBLpID.Value = blpID.ToString();


                // The localized ResultSaved resource is used when present, else the built-in
                // English text.
                result = (GetLocalResourceObject("ResultSaved") == null) ? "Black list publication is saved." : GetLocalResourceObject("ResultSaved").ToString();
                notification.SetNotification(result, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);


                // closeWin gets the toolbar choice (1 for Save, 2 for Save And Close) and the
                // message; only for Save is the form reloaded from the service afterwards.
                ajxManager.ResponseScripts.Add(String.Format("closeWin({0}, '{1}','ok')", val, result));
                if (val == 1) PopulateField();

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

        private BlackListPub GetBLPub()
        {
            // The active combo holds "0" or "1", which goes through Int16 to bool, e.g. "1"
            // becomes 1 and then true.
            BlackListPub objBLPub = new BlackListPub
            {
                Name = txtName.Text.Trim(),
                Description = txtDesc.Text.Trim(),
                IsActive = Convert.ToBoolean(Convert.ToInt16(ddlActv.SelectedValue.Trim())),
                MsgTypeID = Convert.ToInt32(ddlMsgType.SelectedValue.Trim())
            };

            if (!String.IsNullOrWhiteSpace(hfBLpID.Value.Trim())) objBLPub.BLpID = Convert.ToInt64(hfBLpID.Value.Trim());
            return objBLPub;
        }

        //GRID
        protected void grdBLPub_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            try
            {
                grdBLPub.DataSource = BleList;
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

        protected void grdBLPub_ItemCommand(object sender, GridCommandEventArgs e)
        {
            // Only the "e" command, compared after trimming and lowercasing, loads a row into the
            // entry fields for editing.
            if (e.CommandName.Trim().ToLowerInvariant().Equals("e"))
            {
                btnUpd.Visible = true;
                txtDialStr.Text = (e.Item as GridDataItem)["DialString"].Text.Trim();
                chkDialStr.Checked = Convert.ToBoolean((e.Item as GridDataItem)["IsActive"].Attributes["value"].Trim());
                // Rows added on this page have BLpID -1 and no BLeID from the service, so they are
                // keyed as "S" plus Seq, e.g. Seq 4 gives "S4"; loaded rows use their BLeID.
                if (Convert.ToInt32((e.Item as GridDataItem)["BLpID"].Text.Trim()) == -1) hfBLeID.Value = "S" + (e.Item as GridDataItem)["Seq"].Text.Trim();
                else hfBLeID.Value = (e.Item as GridDataItem)["BLeID"].Text.Trim();
            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            List<FXC3.Entity.Cfg.BlackListEntry> BleList = this.BleList;
            // The next Seq follows the last entry's, e.g. last Seq 3 gives 4, and an empty list
            // starts at 1.
            int seq = (BleList.Count > 0) ? BleList[BleList.Count-1].Seq + 1 : 1;

            BleList.Add(new BlackListEntry() { BLpID = -1, DialString = txtDialStr.Text.Trim(), IsActive = chkDialStr.Checked, Seq = seq });
            this.BleList = BleList;

            grdBLPub.Rebind();
            txtDialStr.Text = String.Empty;
            chkDialStr.Checked = true;
        }

        protected void btnUpd_Click(object sender, EventArgs e)
        {
            List<FXC3.Entity.Cfg.BlackListEntry> BleList = this.BleList;

            foreach (var objBLE in BleList)
            {
                string strBleID;
                // Builds the same key as the grid command did, so the entry chosen there is the
                // one changed here.
                if (Convert.ToInt32(objBLE.BLpID) == -1) strBleID = "S" + objBLE.Seq.ToString().Trim();
                else strBleID = objBLE.BLeID.ToString().Trim();

                if (hfBLeID.Value.Trim().Equals(strBleID))
                {
                    objBLE.DialString = txtDialStr.Text.Trim();
                    objBLE.IsActive = chkDialStr.Checked;
                }
            }

            grdBLPub.Rebind();

            btnUpd.Visible = false;
            btnAdd.Visible = true;
            hfBLeID.Value = String.Empty;
            txtDialStr.Text = String.Empty;
            chkDialStr.Checked = true;
        }

        protected void btnDel_Click(object sender, EventArgs e)
        {
            List<FXC3.Entity.Cfg.BlackListEntry> BleList = this.BleList;
            List<long> listBleID = new List<long>();

            foreach (GridDataItem itm in grdBLPub.SelectedItems)
            {
                BlackListEntry obj;
                // Each selected row is matched the same way as in editing: unsaved rows by Seq,
                // loaded rows by BLeID.
                if (Convert.ToInt64(itm["BLpID"].Text.Trim()) == -1) obj = BleList.Find(delegate(BlackListEntry item) { return (item.Seq == Convert.ToInt32(itm["Seq"].Text.Trim())); });
                else obj = BleList.Find(delegate(BlackListEntry item) { return (item.BLeID == Convert.ToInt32(itm["BLeID"].Text.Trim())); });

                BleList.Remove(obj);
            }

            this.BleList = BleList;
            grdBLPub.Rebind();

            txtDialStr.Text = String.Empty;
            chkDialStr.Checked = false;
        }

        //TOOL BAR
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Toolbar values: 1 saves and stays, 2 saves and closes, 3 reloads from the service;
            // any other value does nothing.
            switch (Convert.ToInt32((e.Item as ControlItem).Value.Trim()))
            {
                case 1: //Save
                    Save(1);
                    break;

                case 2: //Save And Close
                    Save(2);
                    break;

                case 3: //Refresh
                    PopulateField();
                    break;
            }
        }
    }
}
