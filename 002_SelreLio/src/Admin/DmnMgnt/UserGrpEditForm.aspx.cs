/*
 * Drives an admin form that creates or edits a user group: it picks a domain, a name and a
 * description, and moves users between a per-domain candidate list (lbxUsrFrom) and the member
 * list (lbxGrpMbr). On first load, both domain trees get the same domain XML. An id query value
 * puts the form in edit mode through the hidden field hfUsrGrpID, which later steps read. Only one
 * domain's candidates show at a time, so other domains' candidates live in a view-state cache of
 * TmpUsr rows. Each row's Status marks it as cached ("old"), needing a server fetch ("new"), or
 * standing for a domain emptied into the group ("empty"). Saving sends only the numbers parsed
 * from before the bar in each "number|domain" member value.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using FXC3;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Dir;


namespace SelreLio.Admin.DmnMgnt
{
    // The group entity; the portal's namespace SelreLio.User would hide it otherwise.
    using User = FXC3.Entity.Dir.User;

    public partial class UserGrpEditForm : AdminManagementBase
    {
        #region Temprory Class
        /// <summary>
        /// Marked serializable because lists of it are stored in view state across postbacks.
        /// </summary>
        [Serializable]
        private class TmpUsr
        {
            private string _Name;

            public string Name
            {
                get { return _Name; }
                set { _Name = value; }
            }

            /// <summary>
            /// Holds a list value of the form "number|domainID"; the cache finds a domain's rows by
            /// the "|domainID" suffix.
            /// </summary>
            private string _IDValue;

            public string IDValue
            {
                get { return _IDValue; }
                set { _IDValue = value; }
            }
            /// <summary>
            /// Rows start as "old"; CheckTransfer may set "new", and lbxGrpMbr_Transferred adds
            /// "empty" markers.
            /// </summary>
            private string _Status = "old";

            public string Status
            {
                get { return _Status; }
                set { _Status = value; }
            }
        }
        #endregion

        #region Variables
        private IObjRetrieval objRetrieval;
        private RadTreeView tvUsrFrmDomain;
        #endregion

        #region View State
        /// <summary>
        /// The getter returns the stored list object itself, so in-place edits stick. When nothing
        /// is stored, it returns a fresh list that is lost unless written back, which is why
        /// callers reassign it through the setter.
        /// </summary>
        private List<TmpUsr> UserList
        {
            get
            {
                object omem = this.ViewState["UsrList"];
                if (omem == null) return new List<TmpUsr>();
                else
                {
                    List<TmpUsr> ret = (List<TmpUsr>)omem;
                    return ret;
                }

            }
            set { this.ViewState["UsrList"] = value; }
        }

        /// <summary>
        /// Domain ID currently shown in lbxUsrFrom, or an empty string before one is stored.
        /// </summary>
        private String PrevDmnID
        {
            get
            {
                object omem = this.ViewState["DmnID"];
                if (omem == null) return string.Empty;
                else
                    return (string)omem;
            }
            set { this.ViewState["DmnID"] = value; }
        }
        #endregion

        #region Populate
        /// <summary>
        /// Fills the member list in edit mode only; a new group has an empty hfUsrGrpID and keeps
        /// an empty member list.
        /// </summary>
        private void PopulateGrpMbr()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(hfUsrGrpID.Value.Trim()))
                {
                    objRetrieval = ProviderBP.CreateObjRetrieval(authUser.UserID);
                    long id = Convert.ToInt64(hfUsrGrpID.Value.Trim());
                    User grp = objRetrieval.GetUserGroup(id);
                    lbxGrpMbr.DataSource = grp.GroupEntryList;
                    lbxGrpMbr.DataBind();
                    // Item i of lbxGrpMbr matches entry i because the list box was just bound from
                    // GroupEntryList; inactive users get the bracketed Inactive resource text
                    // appended to their name.
                    for (int i = 0; i < grp.GroupEntryList.Count; i++)
                    {
                        if (!(grp.GroupEntryList[i].IsUserActive))
                        {
                            RadListBoxItem itm = lbxGrpMbr.Items[i];
                            itm.Text = (itm.Text) + String.Format("[{0}]", Resources.Common.Inactive);
                        }
                    }

                }
            }
            catch (FXCException fxcx)
            {
                // FXC errors go through the shared handler; any other error shows its message in
                // the top-right notification.
                HandleException(fxcx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }

        }

        /// <summary>
        /// Copies the rows now in lbxUsrFrom into the cache with the default "old" status.
        /// </summary>
        private void AddToTmpList(string dmnID)
        {
            List<TmpUsr> itlist = UserList;
            if (lbxUsrFrom.Items.Count > 0)
            {
                foreach (RadListBoxItem itm in lbxUsrFrom.Items)
                {
                    itlist.Add(new TmpUsr() { IDValue = itm.Value, Name = itm.Text });
                }
            }
            UserList = itlist;
        }

        /// <summary>
        /// Returns the cached rows of one domain. If any of them are "new", they become "old", and
        /// the domain's active users outside the group are fetched and appended. The domain's list
        /// is then the server list plus the users returned to it. Needs objRetrieval set by the
        /// caller.
        /// </summary>
        private List<TmpUsr> GetUsrList(string dmn)
        {
            List<TmpUsr> ret = UserList;
            List<TmpUsr> newList = UserList.FindAll(tmpUsr => tmpUsr.IDValue.EndsWith("|" + dmn.Trim()) && tmpUsr.Status.Equals("new"));
            if (newList.Count > 0)
            {
                foreach (TmpUsr itm in newList) itm.Status = "old";
                // A missing id query value gives Convert.ToInt64(null) = 0, the same group ID
                // PopulateField uses for a new group.
                List<User> itlist = objRetrieval.GetActiveUserListByDmnNotInGrp(Convert.ToInt64(dmn), Convert.ToInt64(Request.QueryString["id"]));
                foreach (User itm in itlist)
                {
                    ret.Add(new TmpUsr() { IDValue = itm.IDValue, Name = itm.Name });
                }
                UserList = ret;
            }
            // FindAll builds a new list, so filtering the result later leaves the cache unchanged;
            // the result can include an "empty" marker.
            List<TmpUsr> tmpret = UserList.FindAll(tmpUsr => tmpUsr.IDValue.EndsWith("|" + dmn.Trim()));
            return tmpret;
        }

        /// <summary>
        /// Binds the form from the server: in edit mode from the saved group and its domain,
        /// otherwise from the did query value. In both cases lbxUsrFrom gets that domain's active
        /// users not in the group. It leaves lbxGrpMbr and the cache untouched, and it assigns
        /// tvUsrFrmDomain for later use in the same request.
        /// </summary>
        private void PopulateField()
        {
            try
            {
                objRetrieval = ProviderBP.CreateObjRetrieval(authUser.UserID);
                // Each domain tree sits inside the first item of its combo box, so it is reached
                // through that item's controls.
                RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                tvUsrFrmDomain = (RadTreeView)ddlUsrFrom.Items[0].FindControl("tvUsrFrom");
                if (!string.IsNullOrWhiteSpace(hfUsrGrpID.Value.Trim()))
                {
                    var id = Convert.ToInt64(hfUsrGrpID.Value.Trim());
                    User grp = objRetrieval.GetUserGroup(id);

                    //Set Domain Tree
                    if (tvDomain.FindNodeByValue(grp.DomainID.ToString()) != null)
                        tvDomain.FindNodeByValue(grp.DomainID.ToString()).Selected = true;
                    if (tvUsrFrmDomain.FindNodeByValue(grp.DomainID.ToString()) != null)
                        tvUsrFrmDomain.FindNodeByValue(grp.DomainID.ToString()).Selected = true;
                    txtGrpNm.Text = grp.UserName;
                    txtDesc.Text = grp.Description;
                    lbxUsrFrom.DataSource = objRetrieval.GetActiveUserListByDmnNotInGrp(grp.DomainID, id);
                    lbxUsrFrom.DataBind();
                }
                else
                {
                    if (tvDomain.FindNodeByValue(Request.QueryString["did"]) != null)
                        tvDomain.FindNodeByValue(Request.QueryString["did"]).Selected = true;
                    if (tvUsrFrmDomain.FindNodeByValue(Request.QueryString["did"]) != null)
                        tvUsrFrmDomain.FindNodeByValue(Request.QueryString["did"]).Selected = true;
                    // A missing did value converts to 0.
                    long did = Convert.ToInt64(Request.QueryString["did"]);
                    lbxUsrFrom.DataSource = objRetrieval.GetActiveUserListByDmnNotInGrp(did, 0);
                    lbxUsrFrom.DataBind();
                }

            }
            catch (FXCException fxcx)
            {
                HandleException(fxcx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }

        }

        #endregion

        #region Utilities

        /// <summary>
        /// Returns the MeasureString width of the text in 18-point Segoe UI on a 1x1 bitmap,
        /// truncated to int. The finally block disposes all three drawing objects.
        /// </summary>
        public static int TextWidth(string TheText)
        {
            System.Drawing.Font MyFont = null;
            System.Drawing.Graphics WorkSpace = null;
            System.Drawing.Bitmap MyBitmap = null;
            int TempWidth = 0;

            try
            {
                MyBitmap = new System.Drawing.Bitmap(1, 1);
                WorkSpace = System.Drawing.Graphics.FromImage(MyBitmap);
                MyFont = new System.Drawing.Font("Segoe UI", 18);

                TempWidth = (int)(WorkSpace.MeasureString(TheText, MyFont).Width);

                return TempWidth;
            }
            finally
            {
                MyBitmap.Dispose();
                MyFont.Dispose();
                WorkSpace.Dispose();
            }
        }

        /// <summary>
        /// Saves the group with the selected domain, trimmed name and description, and the current
        /// member numbers; an existing group keeps its ID from hfUsrGrpID. It then rebinds the
        /// fields and calls the client function closeWin with val and the message.
        /// </summary>
        private void Save(int val)
        {
            try
            {
                RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                IAdminManager admin = ProviderBP.CreateAdminManager(authUser.UserID, authUser.IpAddress);
                User grp = new User
                {
                    DomainID = Convert.ToInt64(tvDomain.SelectedValue.Trim()),
                    UserName = txtGrpNm.Text.Trim(),
                    Description = txtDesc.Text.Trim()
                };
                if (!string.IsNullOrWhiteSpace(hfUsrGrpID.Value.Trim())) grp.UserID = Convert.ToInt64(hfUsrGrpID.Value.Trim());
                long ret = admin.SaveUserGroup(grp, GetEntryList());
                // For a new group, the returned ID is kept in the hidden field, so a second save
                // updates the same group instead of creating another.
                if (string.IsNullOrWhiteSpace(hfUsrGrpID.Value.Trim())) hfUsrGrpID.Value = ret.ToString().Trim();
                // Falls back to built-in English text when the page has no ResultSaved resource.
                string rettxt = (this.GetLocalResourceObject("ResultSaved") == null) ? "User group is saved successfully." : this.GetLocalResourceObject("ResultSaved").ToString().Trim();
                notification.SetNotification(rettxt, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                PopulateField();
                ajxManager.ResponseScripts.Add(String.Format("closeWin('{0}', '{1}','ok')", val, rettxt));
            }
            catch (FXCException fxcx)
            {
                HandleException(fxcx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Example: a member value "42|7" adds 42. A value with nothing before the bar makes
        /// Convert.ToInt64 throw, which Save's catch reports.
        /// </summary>
        private List<long> GetEntryList()
        {
            List<long> retval = new List<long>();
            objRetrieval = ProviderBP.CreateObjRetrieval(authUser.UserID);
            for (int i = 0; i < lbxGrpMbr.Items.Count; i++)
            {
                string[] val = lbxGrpMbr.Items[i].Value.Trim().Split('|');
                retval.Add(Convert.ToInt64(val[0]));
            }
            return retval;
        }
        #endregion

        /// <summary>
        /// Runs for each user leaving the group. A user from the domain now shown stays in the list
        /// box, so nothing is cached. Otherwise the user is queued under its own domain. If that
        /// domain has "old" rows, the user joins them. If it has none but has an "empty" marker,
        /// the marker is dropped and the user becomes that domain's only row. With neither, the
        /// user is marked "new", so GetUsrList later fetches the rest of that domain.
        /// </summary>
        private void CheckTransfer(RadListBoxItem itm)
        {
            tvUsrFrmDomain = (RadTreeView)ddlUsrFrom.Items[0].FindControl("tvUsrFrom");
            string[] dmnID = itm.Value.Split('|');
            List<TmpUsr> itlist = UserList;
            if (!tvUsrFrmDomain.SelectedValue.Trim().Equals(dmnID[1]))
            {
                TmpUsr ttt = new TmpUsr() { IDValue = itm.Value, Name = itm.Text };
                TmpUsr ttmp = UserList.Find(titm => titm.IDValue.EndsWith("|" + dmnID[1].Trim()) && titm.Status.Equals("old"));
                if (ttmp == null)
                {
                    TmpUsr ttmp1 = UserList.Find(titm => titm.IDValue.EndsWith("|" + dmnID[1].Trim()) && titm.Status.Equals("empty"));
                    if (ttmp1 == null)
                        ttt.Status = "new";
                    else
                        UserList.RemoveAll(titm => titm.Status.Equals("empty") && titm.IDValue.EndsWith("|" + dmnID[1].Trim()));
                }
                itlist.Add(ttt);
            }
            UserList = itlist;
        }

        #region Events
        /// <summary>
        /// Setup runs on the first request only; postbacks rely on view state and the event
        /// handlers.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!this.Page.IsPostBack)
                {
                    RadTreeView tvDomain = (RadTreeView)ddlDomain.Items[0].FindControl("tvDomain");
                    tvUsrFrmDomain = (RadTreeView)ddlUsrFrom.Items[0].FindControl("tvUsrFrom");
                    IXmlRetrieval xmlretr = ProviderBP.CreateXmlRetrieval(authUser.DomainID);
                    tvDomain.LoadXml(xmlretr.GetDomainList());
                    tvUsrFrmDomain.LoadXml(xmlretr.GetDomainList());
                    // The group ID must be in hfUsrGrpID before PopulateGrpMbr and PopulateField
                    // run, since both read it.
                    if (Request.QueryString["id"] != null)
                    {
                        hfUsrGrpID.Value = Request.QueryString["id"].Trim();
                        PopulateGrpMbr();
                    }
                    PopulateField();
                    // Records the starting domain, so emptying its list can be tagged before
                    // another domain is chosen.
                    PrevDmnID = tvUsrFrmDomain.SelectedValue;
                    var textlst = ddlUsrFrom;
                    // Drop-down width example: if the widest text measures 200, the width is 230;
                    // if every text measures under 155, it is 185.
                    int maxwidth = 155;
                    foreach (RadComboBoxItem itm in textlst.Items)
                    {
                        int wid = TextWidth(itm.Text);
                        if (wid > maxwidth)
                        {
                            maxwidth = wid;
                        }
                    }
                    maxwidth += 30;
                    textlst.DropDownWidth = Unit.Pixel(maxwidth);
                }
            }
            catch (FXCException fxcx)
            {
                HandleException(fxcx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Values 0 and 1 save and pass the value on to closeWin; 2 reloads the fields from the
        /// server.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            switch (Convert.ToInt32(e.Item.Value))
            {
                case 0: Save(0); break;
                case 1: Save(1); break;
                case 2: PopulateField(); break;
            }
        }

        /// <summary>
        /// Switches the candidate list to another domain. It shows the domain's cached rows if
        /// there are any, otherwise a fresh server list, and then caches the rows of the domain
        /// being left.
        /// </summary>
        protected void tvUsrFrom_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            string dmnID = e.Node.Value;
            objRetrieval = ProviderBP.CreateObjRetrieval(authUser.UserID);
            tvUsrFrmDomain = (RadTreeView)ddlUsrFrom.Items[0].FindControl("tvUsrFrom");
            if (tvUsrFrmDomain.FindNodeByValue(dmnID) != null)
                tvUsrFrmDomain.FindNodeByValue(dmnID).Selected = true;

            List<TmpUsr> lst = GetUsrList(dmnID);
            if (lst.Count > 0)
            {
                // An "empty" marker means every user of this domain went into the group, so the
                // list shows only the cached rows instead of being refetched.
                TmpUsr itm = lst.Find(tmpUsr => tmpUsr.Status.Equals("empty"));
                if (itm == null)
                    lbxUsrFrom.DataSource = lst;
                else
                    lbxUsrFrom.DataSource = lst.FindAll(tmpUsr => !tmpUsr.Status.Equals("empty"));
            }
            else
                lbxUsrFrom.DataSource = objRetrieval.GetActiveUserListByDmnNotInGrp(Convert.ToInt64(dmnID),
                                                                                    Convert.ToInt64(Request.QueryString["id"]));


            // The chosen domain's "old" rows are dropped because they now sit in the list box and
            // are cached again when the domain is left; its "empty" marker stays.
            var val = UserList.Find(itm => itm.IDValue.EndsWith("|" + dmnID.Trim()));
            if (val != null)
                UserList.RemoveAll(tusr => tusr.IDValue.EndsWith("|" + dmnID.Trim()) && tusr.Status.Equals("old"));
            // Runs before DataBind, so lbxUsrFrom.Items still holds the previous domain's rows,
            // including transfers made there, and those are what get cached.
            AddToTmpList(dmnID.Trim());
            PrevDmnID = dmnID.Trim();
            lbxUsrFrom.DataBind();
        }

        /// <summary>
        /// Only moves out of the group are tracked; with a single item, the member list's selected
        /// item is passed instead of e.Items.
        /// </summary>
        protected void lbxGrpMbr_Transferring(object sender, RadListBoxTransferringEventArgs e)
        {
            if (e.SourceListBox.ID.Equals("lbxGrpMbr"))
            {
                if (e.Items.Count == 1)
                {
                    CheckTransfer(lbxGrpMbr.SelectedItem);
                }
                else
                {
                    foreach (RadListBoxItem itm in e.Items)
                    {
                        CheckTransfer(itm);
                    }
                }
            }
        }

        /// <summary>
        /// After a move out of the group, the candidate list keeps only rows of the shown domain,
        /// so users of other domains, already cached by CheckTransfer, drop out. tvUsrFrmDomain
        /// here is the value CheckTransfer assigned during this request, since page fields are not
        /// kept between requests.
        /// </summary>
        protected void lbxGrpMbr_Transferred(object sender, RadListBoxTransferredEventArgs e)
        {
            if (e.SourceListBox.ID.Equals("lbxGrpMbr"))
            {
                RadListBoxItemCollection itlst = lbxUsrFrom.Items;
                IList<RadListBoxItem> sitlst = itlst.FindAll(i => i.Value.EndsWith("|" + tvUsrFrmDomain.SelectedValue.Trim()));
                List<TmpUsr> tmplst = new List<TmpUsr>();
                foreach (RadListBoxItem itm in sitlst)
                {
                    tmplst.Add(new TmpUsr { IDValue = itm.Value, Name = itm.Text });
                }
                lbxUsrFrom.DataSource = tmplst;
                lbxUsrFrom.DataBind();
            }
            else
            {
                // A move into the group that leaves no candidates adds a marker row for the shown
                // domain whose value is only "|" plus PrevDmnID.
                if (lbxUsrFrom.Items.Count == 0)
                {
                    List<TmpUsr> ulst = UserList;
                    ulst.Add(new TmpUsr() { IDValue = "|" + PrevDmnID, Status = "empty" });
                    UserList = ulst;
                }
            }
        }
        #endregion
    }
}
