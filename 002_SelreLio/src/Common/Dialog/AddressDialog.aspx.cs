/*
 * Lets a user add or edit one delivery address in a popup and hands the result back to the opening
 * window instead of storing it. Page_Load fills the type and printer lists for the target user,
 * and PopulateField fills the controls when an encoded "arg" query value is present. Toolbar
 * buttons call Save or Reset. Save builds the address with a parser chosen by type, packs it into
 * a "||"-separated, Base64-encoded string and emits scripts for the parent window. Reset clears
 * the fields or repopulates them from "arg". The selected address type decides which controls are
 * read and written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

using Telerik.Web.UI;

using FXC3;
using FXC3.BL.Data;
using FXC3.BL.UT;
using FXC3.BL.UT.Parser;
using FXC3.BL.UT.Val;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;

namespace SelreLio.Common.Dialog
{
    public partial class AddressDialog : SessionManagementBase
    {
        #region Page Event
        /// <summary>
        /// Everything here runs only on the first request; on postbacks the controls keep their
        /// state and the toolbar handler does the work.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                long userID = this.authUser.UserID;

                // A present "a" value marks the administrator form of the dialog, where "id" names
                // the user whose data is loaded; standard and super users reaching it are signed
                // out and sent to the login page with error=1.
                if (Request.QueryString["a"] != null)
                {
                    if (this.authUser.RoleID == FXC3UserRole.StandardUser || this.authUser.RoleID == FXC3UserRole.SuperUser)
                    {
                        // invalid attampt to use this window.
                        FormsAuthentication.SignOut();
                        FormsAuthentication.RedirectToLoginPage("error=1");
                        return;
                    }

                    if (Request.QueryString["id"] != null)
                        userID = Convert.ToInt64(Request.QueryString["id"].Trim());
                }

                // The result list comes back in the order the targets are added, so result[0] is
                // the address type list and result[1] the shared printer list.
                List<RetrieveTypes> targetData = new List<RetrieveTypes>();
                // Set target as Addr Type list.
                targetData.Add(RetrieveTypes.ADDR_TYPE_LST);
                // Set target printer list.
                targetData.Add(RetrieveTypes.PRINTER_SHARE_LST);
                // Acqurie result.
                List<IDictionary> result = DataRetrieval.GetUserDataSources(userID, targetData);

                // Bind Addr Type.
                ddlAddrType.DataSource = Localize.AddrTypeList(result[0]);
                // Bind Printer.
                ddlPrinter.DataSource = result[1];

                // The blank printer entry is inserted after DataBind so binding does not replace
                // it, and it stays at index 0, the item Reset selects.
                this.Page.DataBind();
                // Add additinoal item.
                ddlPrinter.Items.Insert(0, new RadComboBoxItem());

                // Set user's telco number.;
                IObjRetrieval objRetrieval = ProviderBP.CreateObjRetrieval(userID);
                // The user's telco number is the default for the number field; in edit mode the
                // telco branch may overwrite it.
                txtTelco.Text = objRetrieval.GetUserTelco();

                // ========= Edit mode after full load.========================
                if (Request.QueryString["arg"] == null)
                {
                    // Without "arg" the dialog is in add mode, so the plain Save button and its
                    // separator are hidden, and an optional "pat" value preselects the address
                    // type.
                    this.tlbbtnSave.Visible = false;
                    this.s2.Visible = false;

                    if (Request.QueryString["pat"] != null)
                    {
                        ddlAddrType.SelectedValue = Request.QueryString["pat"].Trim();
                    }
                }
                else
                    PopulateField();                
                // ========= Edit mode after full load.========================
            }
        }
        #endregion

        #region Auxiliary
        /// <summary>
        /// Decodes "arg" from Base64 and splits it on "||" into type ID, display address, receive
        /// flag, send flag and address ID, in that order. For example, "9||abc||True||False||15"
        /// selects type 9, puts "abc" in txtAddr, checks only receive notification and stores 15. A
        /// value with fewer parts throws and is reported through the notification control.
        /// </summary>
        private void PopulateField()
        {
            // Below are for Edit mode.
            try
            {
                string parms = DataManipulate.Base64Decode(Request.QueryString["arg"].Trim());
                string[] parmSplit = parms.Split(new string[] { "||" }, StringSplitOptions.None);
                int addrTypeID = Convert.ToInt32(parmSplit[0].Trim());
                string displayAddr = parmSplit[1].Trim();

                ddlAddrType.SelectedValue = addrTypeID.ToString();

                AddrParser addrParser;
                // The type ID picks the parser that splits the display address into per-type
                // fields; types 6 and 9 use the display address as is, and other IDs leave the
                // fields untouched.
                switch (addrTypeID)
                {
                    case 1:
                        addrParser = new EmailParser(displayAddr);
                        txtAddr.Text = ((EmailParser)addrParser).Email;
                        ddlFormat.SelectedValue = addrParser.FileFormat;
                        break;
                    case 2:
                    case 7:
                    case 10:
                        addrParser = new TelcoParser(displayAddr);
                        txtTelco.Text = addrParser.DisplayAddr;
                        break;
                    case 3:
                    case 4:
                        addrParser = new UrlParser(displayAddr);
                        txtAddr.Text = ((UrlParser)addrParser).Address;
                        txtUid.Text = ((UrlParser)addrParser).AuthUsr;
                        txtPwd.Text = ((UrlParser)addrParser).AuthPwd;
                        hfPwd.Value = ((UrlParser)addrParser).AuthPwd;
                        ddlFormat.SelectedValue = addrParser.FileFormat;
                        break;
                    case 5:
                        addrParser = new FileParser(displayAddr);
                        txtSvr.Text = ((FileParser)addrParser).Server;
                        txtPath.Text = ((FileParser)addrParser).Path;
                        txtUid.Text = ((FileParser)addrParser).LoginName;
                        txtPwd.Text = ((FileParser)addrParser).Password;
                        hfPwd.Value = ((FileParser)addrParser).Password;
                        ddlFormat.SelectedValue = addrParser.FileFormat;
                        break;
                    case 6:
                        ddlPrinter.SelectedValue = displayAddr;
                        break;
                    case 9:
                        txtAddr.Text = displayAddr;
                        break;
                }

                // If Query String 'nor' and 'nos' are present, use these valus; 
                // Otherwise, use backend ones.
                chkRecvNoti.Checked = Request.QueryString["nor"] == null ? Convert.ToBoolean(parmSplit[2].Trim()) :
                    Convert.ToBoolean(Request.QueryString["nor"].Trim());
                // Query values "nor" and "nos" override the flags stored in "arg", so the caller
                // can change notification choices without re-encoding the address.
                chkSndNoti.Checked = Request.QueryString["nos"] == null ? Convert.ToBoolean(parmSplit[3].Trim()) :
                    Convert.ToBoolean(Request.QueryString["nos"].Trim());

                // The address ID marks edit mode for Reset and is returned by Save on an update.
                hfAddrID.Value = parmSplit[4].Trim();
            }
            catch (FXCException fxcEx)
            {
                this.HandleException(fxcEx, this.notification);
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        private void Reset()
        {
            // An empty hfAddrID means add mode, where lists return to their first item and text
            // fields are emptied; otherwise the fields are rebuilt from "arg".
            if (string.IsNullOrWhiteSpace(hfAddrID.Value.Trim()))
            {
                // Add mode
                ddlAddrType.SelectedIndex = 0;
                ddlFormat.SelectedIndex = 0;
                ddlPrinter.SelectedIndex = 0;
                txtTelco.Text = string.Empty;
                txtPath.Text = string.Empty;
                txtPwd.Text = string.Empty;
                hfPwd.Value = string.Empty;
                txtSvr.Text = string.Empty;
                txtUid.Text = string.Empty;
            }
            else
            {
                // Edit mode.
                PopulateField();
            }
        }
        /// <summary>
        /// saveType is the toolbar value: 0 and 1 report an added address with an empty ID, and any
        /// other value reports an update carrying hfAddrID. Types 6 and 9 skip the parser and use
        /// the printer's text and value or the raw address text.
        /// </summary>
        private void Save(int saveType)
        {
            try
            {
                AddrParser addrParser = null;

                int addrType = Convert.ToInt32(ddlAddrType.SelectedValue.Trim());

                switch (addrType)
                {
                    case 1:
                        addrParser = new EmailParser(txtAddr.Text.Trim(), ddlFormat.SelectedValue.Trim());
                        break;
                    case 2:
                    case 7:
                    case 10:
                        addrParser = new TelcoParser(txtTelco.Text.Trim());
                        break;
                    case 3:
                    case 4:
                        addrParser = new UrlParser(txtAddr.Text.Trim(), txtUid.Text.Trim(), txtPwd.Text.Trim(),
                            ddlFormat.SelectedValue.Trim());
                        break;
                    case 5:
                        addrParser = new FileParser(txtSvr.Text.Trim(), txtPath.Text.Trim(), txtUid.Text.Trim(), txtPwd.Text.Trim(),
                            ddlFormat.SelectedValue.Trim());
                        break;
                    case 6:
                        break;
                    case 9:
                        break;
                }

                // Parts are built in the order type, display address, canonical address, receive
                // flag, send flag and ID. For example, type 9, address "abc", receive on, send
                // off, saveType 2 and ID 15 give "9||abc||abc||True||False||15".
                StringBuilder data = new StringBuilder();
                data.AppendFormat("{0}", addrType.ToString());
                data.AppendFormat("||{0}", (addrType == 6) ? ddlPrinter.SelectedItem.Text.Trim() : addrType == 9 ? txtAddr.Text.Trim() : addrParser.DisplayAddr);
                data.AppendFormat("||{0}", (addrType == 6) ? ddlPrinter.SelectedValue.Trim() : addrType == 9 ? txtAddr.Text.Trim() : addrParser.CanonicalAddr);
                data.AppendFormat("||{0}", chkRecvNoti.Checked.ToString());
                data.AppendFormat("||{0}", chkSndNoti.Checked.ToString());
                data.AppendFormat("||{0}", (saveType == 0 ||
                    saveType == 1) ? string.Empty : hfAddrID.Value.Trim());

                // Local resources supply the message text, with built-in English text when a
                // resource is missing.
                string result = (saveType == 0 ||
                    saveType == 1) ? (this.GetLocalResourceObject("ResultAdded") == null ? "Address is added." : this.GetLocalResourceObject("ResultAdded").ToString().Trim()) :
                    (this.GetLocalResourceObject("ResultUpdated") == null ? "Address is updated." : this.GetLocalResourceObject("ResultUpdated").ToString().Trim());

                // The parent receives the encoded data through addrWinCallBack, then closeWin gets
                // saveType and the message with an 'ok' status.
                ajxManager.ResponseScripts.Add(string.Format("GetRadWindow().BrowserWindow.addrWinCallBack('{0}', '{1}')", DataManipulate.Base64Encode(data.ToString()), result));
                ajxManager.ResponseScripts.Add(string.Format("closeWin({0}, '{1}','ok')", saveType, result));

                this.notification.SetNotification(result, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXCException fxcEx)
            {
                this.HandleException(fxcEx, this.notification);
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }
        #endregion

        #region Event
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // Values 0 to 2 save with that value as saveType, 3 resets, and others do nothing.
            int value = Convert.ToInt32(e.Item.Value.Trim());

            switch (value)
            {
                case 0:
                case 1:
                case 2:
                    this.Save(value);
                    break;
                case 3:
                    this.Reset();
                    break;
            }
        }
        #endregion
    }
}
