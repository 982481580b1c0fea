/*
 * Edits the signed-in user's contact profile: the name fields, a preferred address type, and a
 * list of addresses kept in view state between postbacks. The first request loads the contact from
 * the server and fills the address-type dropdown. The grid rebuilds its rows from the view-state
 * list through a DataTable on every bind. Each read of AddressList first copies the grid's current
 * checkbox states into the list. Client script sends edited or new addresses back through an AJAX
 * request, and deletes only flag entries as removed. Save sends the names and the whole list,
 * flagged entries included, to the user manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

using SelreLio.Common.UserControl;
using FXC3;
using FXC3.BL.Data;
using FXC3.BL.UT.Val;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Dir;

namespace SelreLio.User.Setting
{
    public partial class User_Settings_UserProfile : SessionManagementBase
    {
        #region Variables

        private string orderByField = string.Empty;
        /// <summary>
        /// Sequence of the address written by AddAddress in this request; the AddressList getter
        /// skips that entry so the grid's older checkboxes cannot overwrite the values just
        /// received.
        /// </summary>
        private int savedSeq = 0;
        /// <summary>
        /// Set when the list is reloaded from the server in this request, so the grid's old
        /// checkboxes are not merged into it.
        /// </summary>
        private bool reloaded = false;
        
        #endregion

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    // The user's contact data sources feed the localized list of address types in
                    // the preferred-type dropdown.
                    IDictionary ds = DataRetrieval.GetUserDataSources(authUser.UserID, RetrieveTypes.Contact);
                    ddlPrefAddrType.DataSource = Localize.AddrTypeList(ds);
                    ddlPrefAddrType.DataBind();

                    // The grid page size follows the user's default page size.
                    grdAddr.PageSize = authUser.DefaultPageSize;

                    PopulateField();
                }
            }
            catch (FXCException fe)
            {
                HandleException(fe, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Parses a "||"-separated reply with six fields in this order: type ID, display address,
        /// canonical address, NOR, NOS, sequence. A blank or zero sequence adds a new entry; a
        /// positive one updates the matching entry. For example "2||a||b||True||False||" gives seq
        /// 0, so a new address is added.
        /// </summary>
        private void AddAddress(string arg)
        {
            string[] args = arg.Split(new string[] { "||" }, StringSplitOptions.None);
            int typeID = Convert.ToInt32(args[0].Trim());
            string displayAddr = args[1].Trim();
            string canAddr = args[2].Trim();
            bool nor = Convert.ToBoolean(args[3].Trim());
            bool nos = Convert.ToBoolean(args[4].Trim());
            int seq = string.IsNullOrWhiteSpace(args[5].Trim()) ? 0 : Convert.ToInt32(args[5].Trim());

            // Reading AddressList here merges the grid checkboxes for every row, because savedSeq
            // is still 0 at this point.
            List<ContactAddress> list = AddressList;

            if (seq > 0) //modified from existing
            {
                // If no entry has this sequence, the list is left as it was, but savedSeq is still
                // set below.
                foreach (ContactAddress ca in list)
                {
                    if (ca.Sequence == seq)
                    {
                        ca.AddressTypeID = typeID;
                        ca.CanonicalAddress = canAddr;
                        ca.DisplayAddress = displayAddr;
                        ca.NOR = nor;
                        ca.NOS = nos;
                        break;
                    }
                }
            }
            else // new addr
            {
                // The next sequence is the last entry's sequence plus one, so a list ending at 4
                // gives 5, and an empty list starts at 1. Removed entries stay in the list, so
                // their numbers count here too.
                seq = list.Count > 0 ? list[list.Count - 1].Sequence + 1 : 1;
                list.Add(new ContactAddress() { Sequence = seq, NOR = nor, NOS = nos, AddressTypeID = typeID, CanonicalAddress = canAddr, DisplayAddress = displayAddr });
            }

            // Set before later reads in this request, such as the rebind in the AJAX handler, so
            // the getter leaves this entry's new NOR and NOS values alone.
            savedSeq = seq;
            AddressList = list;
        }

        /// <summary>
        /// Replaces the form fields and the view-state address list with the contact loaded from
        /// the server. Runs on the first load and again on Refresh.
        /// </summary>
        private void PopulateField()
        {
            try
            {
                IObjRetrieval or = ProviderBP.CreateObjRetrieval(authUser.UserID);
                Contact c = or.GetUserContact();

                txtUsrNm.Text = authUser.UserName;
                txtDispNm.Text = c.DisplayName;
                txtFirstNm.Text = c.FirstName;
                txtMidNm.Text = c.MiddleName;
                txtLastNm.Text = c.LastName;
                ddlPrefAddrType.SelectedValue = c.PreferAddressTypeID.ToString();

                AddressList = c.AddressList;
            }
            catch (FXCException fe)
            {
                HandleException(fe, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Builds one grid row per entry not flagged as removed. xAddrType and xAddrTypeID both
        /// hold the type ID. xArgs is the Base64 of "type||canonical||NOR||NOS||seq", which
        /// ItemDataBound passes to the client-side address window.
        /// </summary>
        private DataTable GetAddrDt()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("xNOR", typeof(bool));
            dt.Columns.Add("xNOS", typeof(bool));
            dt.Columns.Add("xPrimary", typeof(bool));
            dt.Columns.Add("xAddrType");
            dt.Columns.Add("xDisplayAddress");
            dt.Columns.Add("xAddrTypeID", typeof(int));
            dt.Columns.Add("xSeq", typeof(int));
            dt.Columns.Add("xArgs");

            List<ContactAddress> list = AddressList;

            foreach (ContactAddress c in list)
            {
                if (c.IsRemoved) continue;

                DataRow dr = dt.NewRow();
                dr["xNOR"] = c.NOR;
                dr["xNOS"] = c.NOS;
                dr["xPrimary"] = c.IsPrimary;
                dr["xAddrType"] = c.AddressTypeID;
                // The displayed address is passed through HidePassword with "pwd" before it
                // reaches the grid.
                dr["xDisplayAddress"] = DataManipulate.HidePassword(c.DisplayAddress, "pwd");
                dr["xAddrTypeID"] = c.AddressTypeID;
                dr["xSeq"] = c.Sequence;

                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("{0}", c.AddressTypeID.ToString());
                sb.AppendFormat("||{0}", c.CanonicalAddress);
                sb.AppendFormat("||{0}", c.NOR);
                sb.AppendFormat("||{0}", c.NOS);
                sb.AppendFormat("||{0}", c.Sequence);
                dr["xArgs"] = DataManipulate.Base64Encode(sb.ToString());

                dt.Rows.Add(dr);
            }

            return dt;
        }

        /// <summary>
        /// The getter returns a new empty list when view state holds none, and that list is not
        /// stored until the setter runs. Otherwise it matches each grid row to an entry by sequence
        /// and copies the Primary, NOR and NOS checkboxes into that entry.
        /// </summary>
        private List<ContactAddress> AddressList
        {
            get
            {
                object o = this.ViewState["AddrList"];
                if (o == null) return new List<ContactAddress>();
                else
                {
                    List<ContactAddress> list = (List<ContactAddress>)o;
                    foreach (GridDataItem item in grdAddr.Items)
                    {
                        foreach (ContactAddress ca in list)
                        {
                            // Skipped when the list was just reloaded, or when the entry is the
                            // one AddAddress has just written.
                            if (!reloaded && item["xSeq"].Text.Trim().Equals(ca.Sequence.ToString()) && ca.Sequence != savedSeq)
                            {
                                CheckBox p = item["xPrimary"].FindControl("chkPrimary") as CheckBox;
                                CheckBox nor = item["xNOR"].FindControl("chkNOR") as CheckBox;
                                CheckBox nos = item["xNOS"].FindControl("chkNOS") as CheckBox;

                                ca.IsPrimary = p.Checked;

                                // exclusivePrimary is false only when AppCode, lowercased, is
                                // "fax87" and the address type is Fax. In every other case,
                                // checking Primary clears the flag on another entry of the same
                                // type.
                                bool exclusivePrimary = AppCode.ToLowerInvariant().Equals("fax87") && ca.AddressTypeID == (int)FXC3.Entity.Enum.AddressTypes.Fax ? false : true;
                                if (ca.IsPrimary && exclusivePrimary)
                                {
                                    // The loop stops at the first other primary entry of that
                                    // type, so at most one other entry is cleared per row.
                                    foreach (ContactAddress another in list)
                                    {
                                        if (another.Sequence != ca.Sequence && another.AddressTypeID == ca.AddressTypeID && another.IsPrimary)
                                        {
                                            another.IsPrimary = false;
                                            break;
                                        }
                                    }
                                }

                                ca.NOR = nor.Checked;
                                ca.NOS = nos.Checked;

                                break;
                            }
                        }
                    }

                    return list;
                }
            }
            set { this.ViewState["AddrList"] = value; }
        }

        private void Save()
        {
            try
            {
                // The contact carries only the trimmed name fields and the preferred type; the
                // addresses are passed separately.
                Contact c = new Contact()
                {
                    DisplayName = txtDispNm.Text.Trim(),
                    FirstName = txtFirstNm.Text.Trim(),
                    MiddleName = txtMidNm.Text.Trim(),
                    LastName = txtLastNm.Text.Trim(),
                    PreferAddressTypeID = Convert.ToInt32(ddlPrefAddrType.SelectedValue.Trim())
                };

                IUserManager um = ProviderBP.CreateUserManager(authUser.UserID, authUser.IpAddress);
                um.SaveUser(c, AddressList);

                // Uses the page's local "ResultSaved" resource when it exists, otherwise the
                // built-in English text.
                string msg = GetLocalResourceObject("ResultSaved") == null ? "Profile is saved" : GetLocalResourceObject("ResultSaved").ToString().Trim();
                notification.SetNotification(msg, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
            }
            catch (FXCException fe)
            {
                // For error code 2013015, the text comes from the global "ActionError" or
                // "GeneralError" resource (chosen by IsActionError) keyed by ErrorCodeRef, and
                // falls back to Description. The localized name of the selected preferred type
                // fills {0}.
                if (fe.ErrorCode == 2013015)
                {
                    string desc = fe.Description;
                    if (GetGlobalResourceObject(fe.IsActionError ? "ActionError" : "GeneralError", fe.ErrorCodeRef) != null)
                        desc = GetGlobalResourceObject(fe.IsActionError ? "ActionError" : "GeneralError", fe.ErrorCodeRef).ToString();

                    desc = string.Format(desc, Localize.AddressType(Convert.ToInt32(ddlPrefAddrType.SelectedValue.Trim())));

                    notification.SetNotification(desc, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                }
                else
                    HandleException(fe, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        #endregion

        #region RadToolBar

        protected void tlbMenu_ButtonClick(object sender, Telerik.Web.UI.RadToolBarEventArgs e)
        {
            // The toolbar button's value is an integer cast to MenuItem.
            MenuItem item = (MenuItem)(Convert.ToInt32(e.Item.Value));

            switch (item)
            {
                case MenuItem.Save: Save(); break;
                // reloaded is set after PopulateField and before Rebind, so the getter called from
                // NeedDataSource keeps the freshly loaded list and does not merge in the old
                // grid's checkboxes.
                case MenuItem.Refresh: PopulateField(); reloaded = true; grdAddr.Rebind(); break;
            }
        }

        #endregion
        
        #region RadGrid

        protected void grdAddr_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                // Runs on every grid bind, so the rows always reflect the current view-state list.
                this.grdAddr.DataSource = GetAddrDt();
            }
            catch (FXCException fe)
            {
                HandleException(fe, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        protected void grdAddr_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem gridItem = (GridDataItem)e.Item;

                // The edit column's first control is an image. Its onclick opens showAddrWin with
                // the row's Base64 arguments and the item index.
                System.Web.UI.WebControls.Image img = gridItem["edit"].Controls[0] as System.Web.UI.WebControls.Image;
                img.Attributes.Add("onclick", string.Format("showAddrWin('{0}', {1})", gridItem["xArgs"].Text.Trim(), e.Item.ItemIndex.ToString()));
                img.Style.Add("cursor", "pointer");
            }
        }

        protected void grdAddr_ItemCreated(object sender, GridItemEventArgs e)
        {
            // Runs for every grid item; only items that contain chkPrimary get the
            // TogglePrimaryCheck handler.
            CheckBox chkPrimary = e.Item.FindControl("chkPrimary") as CheckBox;
            if (chkPrimary != null)
            {
                chkPrimary.Attributes.Add("onclick", string.Format("TogglePrimaryCheck(this, {0})", e.Item.ItemIndex.ToString()));
            }
        }

        protected void grdAddr_ItemCommand(object sender, GridCommandEventArgs e)
        {
            // The command name is compared after trimming and lowercasing, so "Del" also matches.
            if (e.CommandName.Trim().ToLowerInvariant().Equals("del"))
            {
                List<ContactAddress> list = AddressList;

                foreach (ContactAddress ca in list)
                {
                    if (ca.Sequence.ToString().Equals((e.Item as GridDataItem)["xSeq"].Text.Trim()))
                    {
                        // The entry is flagged, not removed, so sequence numbers stay unique and
                        // Save still receives the entry.
                        ca.IsRemoved = true;
                        break;
                    }
                }

                AddressList = list;
                grdAddr.Rebind();
            }
        }

       

        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // The argument is "addr" (in any case), then the Base64 reply for AddAddress,
            // optionally followed by "&&" and a message. For example, "addr XYZ&&Done" decodes XYZ
            // and shows "Done" HTML-encoded.
            if (e.Argument.Trim().ToLowerInvariant().StartsWith("addr"))
            {
                // Remove(0, 4) strips the four-character "addr" prefix.
                string retArg = e.Argument.Trim().Remove(0, 4).Trim();
                string[] args = retArg.Split(new string[] { "&&" }, StringSplitOptions.None);

                AddAddress(DataManipulate.Base64Decode(args[0].Trim()));

                if(args.Length > 1 && !string.IsNullOrWhiteSpace(args[1].Trim()))
                    notification.SetNotification(HttpUtility.HtmlEncode(args[1].Trim()), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);

                // The rebind calls NeedDataSource, which reads the updated list with savedSeq now
                // set.
                grdAddr.Rebind();
            }
        }


        #endregion
    }
}
