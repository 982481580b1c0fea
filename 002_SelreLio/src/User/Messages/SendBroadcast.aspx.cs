/*
 * Runs a page for composing a broadcast message that goes to many contacts at once, either as the
 * signed-in user or on behalf of a delegator given in the query string. The first load fills the
 * sender fields, notification checkboxes, document and priority dropdowns and the address book
 * list. Later postbacks load contacts from the chosen address book into a grid, build the document
 * list, and finally assemble message, documents and selected recipients for
 * UserManager.BroadcastMessage. The contact table and its per-row xSelect flags live in ViewState
 * across postbacks. CheckGrid has to copy the grid's checkbox state back into that table before
 * each rebind or send, or the user's choices are lost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FXC3.BP;
using FXC3.BL.UT.Val;
using FXC3.Entity.Msg;
using FXC3.BL.Data;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Entity.Cfg;
using FXC3.Entity.Dir;
using FXC3.Entity.Doc;
using Telerik.Web.UI;
using System.Data;

namespace SelreLio.User.Messages
{
    public partial class SendBroadcast : SessionManagementBase
    {
        /// <summary>
        /// Set from the query string on every request, since Page_Load runs on each postback; 0
        /// means the page acts for the signed-in user, and every provider call picks the
        /// delegator's ID only when this is above 0.
        /// </summary>
        private long delgID = 0;
        private int delgProf = 0;

        /// <summary>
        /// Exists only for the current request; set when a contact retrieval fails, so
        /// gvContacts_NeedDataSource binds the emptied table without running CheckGrid or
        /// PopulateGrid on it.
        /// </summary>
        private bool hasError = false;

        #region page events

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["delg"] != null)
            {
                // TryParse writes 0 on failure, so a non-numeric "delg" value leaves the page in
                // non-delegated mode, although tracking then records user 0.
                long.TryParse(Request.QueryString["delg"].Trim(), out delgID);
                // The delegation profile ID; like delgID it becomes 0 if the value does not parse.
                int.TryParse(Request.QueryString["pro"].Trim(), out delgProf);
                tracking.UserID = delgID;
            }
            else
                tracking.UserID = authUser.UserID;

            try
            {
                // Created for the delegator when delegating, otherwise for the signed-in user; the
                // same choice is repeated wherever a provider is built in this class.
                IObjRetrieval provObj = ProviderBP.CreateObjRetrieval(delgID > 0 ? delgID : authUser.UserID);
                if (!this.Page.IsPostBack)
                {
                    #region populate user settings

                    // Joins the culture's first short-date pattern and first long-time pattern;
                    // under en-US this gives "M/d/yyyy h:mm:ss tt".
                    tpSchdDly.DateInput.DisplayDateFormat = string.Format("{0} {1}", System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('d')[0], System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('T')[0]);

                    // Passes delgID as is, so a non-delegated user sends 0 here rather than their
                    // own ID.
                    List<UserConfig> userSetting = provObj.GetSendMsgSetting(Convert.ToInt64(delgID));
                    txtSdrNm.Text = authUser.DisplayName;
                    if (delgID > 0)
                    {
                        DelgProfile profile = provObj.GetDelgProfile(delgProf);
                        string delgDisplayName = profile.DelegatorName;
                        // Falls back to a built-in format string when the page resource is
                        // missing; {0} receives the signed-in user's name and {1} the delegator's.
                        string StrSendOnBehalf = this.GetLocalResourceObject("StrSendOnBehalf") == null ? "Sent by {0} on behalf of {1}" : this.GetLocalResourceObject("StrSendOnBehalf").ToString().Trim();
                        // A profile with AllowSend equal to 1 shows only the delegator's name; any
                        // other value shows both names through the format string.
                        txtSdrNm.Text = profile.AllowSend == 1 ? delgDisplayName : string.Format(StrSendOnBehalf, txtSdrNm.Text.Trim(), delgDisplayName);
                    }
                    txtSdrComp.Text = GetUserSettingValue(userSetting, "COMPANY.NAME");
                    // Settings hold integer strings; int.Parse and then Convert.ToBoolean turn any
                    // nonzero value into true, so "1" checks the box and "0" clears it.
                    chkNOF.Checked = Convert.ToBoolean(int.Parse(GetUserSettingValue(userSetting, "USER.MSG.SEND.FAIL")));
                    chkNOS.Checked = Convert.ToBoolean(int.Parse(GetUserSettingValue(userSetting, "USER.MSG.SEND.SUCCESS")));
                    chkBatch.Checked = Convert.ToBoolean(int.Parse(GetUserSettingValue(userSetting, "USER.MSG.SEND.BATCH")));

                    // Keeps the loaded checkbox states in ViewState so they stay available on
                    // later postbacks.
                    MSS = chkNOS.Checked;
                    MSF = chkNOF.Checked;
                    MSB = chkBatch.Checked;
                    #endregion

                    #region populate dropdown lists

                    List<RetrieveTypes> dataset = new List<RetrieveTypes>();
                    dataset.Add(RetrieveTypes.COVER_PAGE_TEMPLATE);
                    dataset.Add(RetrieveTypes.FAX_PRINTER);
                    dataset.Add(RetrieveTypes.MSG_PRIORITY);

                    // The returned list follows the order of the requested types: index 0 holds
                    // cover pages, 1 the fax printer data and 2 priorities, so reordering the Add
                    // calls above would bind the wrong sources.
                    List<System.Collections.IDictionary> dictList = DataRetrieval.GetUserDataSources(delgID > 0 ? delgID : authUser.UserID, dataset);

                    ddlCvrPg.DataSource = dictList.ElementAt(0);
                    ddlSvrDoc.DataSource = dictList.ElementAt(1);
                    // The priority dictionary goes through Localize.PriorityList before it is
                    // bound.
                    ddlPriority.DataSource = Localize.PriorityList(dictList.ElementAt(2));

                    #endregion
                    #region Populate Address Book
                    ddlCnt.DataSource = provObj.GetBroadcastAddrBooks();
                    #endregion

                    // Binds every control's DataSource set above in a single pass, only on first
                    // load; on postbacks the controls keep their items from ViewState.
                    this.Page.DataBind();
                }
                // Runs on every request, postbacks included, after the provider has been created.
                tracking.CreateTracking(false);
            }
            catch (FXC3.FXCException fxcEx)
            {
                // Framework exceptions become a notification; any other exception is rethrown to
                // the page.
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// The dropdown value has the form "x|category", and index 1 is the address book category;
        /// only category "6" sends the filter text, while all others fetch with an empty filter.
        /// The empty byte-array list means no imported data is supplied.
        /// </summary>
        protected void btnRetrieveCntList_Click(object sender, EventArgs e)
        {
            try
            {
                IGridRetrieval provGrid = ProviderBP.CreateGridRetrieval(delgID > 0 ? delgID : authUser.UserID);
                string[] selectedItem = ddlCnt.SelectedValue.Split('|');
                DataTable newTable = new DataTable();
                if (selectedItem[1] == "6")
                {
                    newTable = provGrid.GetFaxAddrDt(ddlCnt.SelectedValue, txtFilter.Text.Trim(), new List<byte[]>());

                }
                else
                {
                    newTable = provGrid.GetFaxAddrDt(ddlCnt.SelectedValue, string.Empty, new List<byte[]>());
                }

                // The new table starts with only an xSelect column whose default is true; Merge
                // then adds the retrieved columns and rows, so retrieved contacts start out
                // selected.
                DataTable dtNew = new DataTable();
                dtNew.Columns.Add("xSelect", typeof(bool));
                dtNew.Columns["xSelect"].DefaultValue = true;

                dtNew.Merge(newTable);
                ContactsDt = dtNew;
                // Tells the next NeedDataSource to skip CheckGrid, because the grid's current
                // items still belong to the previous list and would overwrite the new rows'
                // selection.
                NewSelectedContact = true;
            }
            catch (FXC3.FXCException fxcEx)
            {
                hasError = true;
                ContactsDt = new DataTable();
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                hasError = true;
                ContactsDt = new DataTable();
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
            // Runs after success and after failure; on failure hasError keeps NeedDataSource from
            // reprocessing the emptied table.
            gvContacts.Rebind();
        }
        /// <summary>
        /// Turns each row's xSelect value into grid selection. The cell text is parsed first
        /// ("True"/"False"), with the cell's "value" attribute as a fallback; a failed TryParse
        /// already sets itemSelect to false, so a row with neither value is left unselected.
        /// </summary>
        protected void gvContacts_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                bool itemSelect = true;
                if (!bool.TryParse((e.Item as GridDataItem)["xSelect"].Text.Trim(), out itemSelect))
                {
                    if ((e.Item as GridDataItem)["xSelect"].Attributes["value"] != null )
                    {
                        itemSelect = Convert.ToBoolean((e.Item as GridDataItem)["xSelect"].Attributes["value"]);
                    }
                }

                if (itemSelect)
                    (e.Item as GridDataItem).Selected = true;
            }
        }
        /// <summary>
        /// Adds the chosen cover page to the document list unless an item with the same value is
        /// already there or the value is empty, so each document appears at most once; the
        /// selection is cleared afterwards.
        /// </summary>
        protected void btnAddCvrPg_Click(object sender, EventArgs e)
        {
            if (ddlCvrPg.Items.Count > 0)
            {
                RadListBoxItem findItem = lstDocuments.FindItemByValue(ddlCvrPg.SelectedValue.Trim());
                if (findItem == null && !string.IsNullOrEmpty(ddlCvrPg.SelectedValue.ToString()))
                {
                    lstDocuments.Items.Add(new RadListBoxItem(ddlCvrPg.SelectedItem.Text.Trim(), ddlCvrPg.SelectedValue.Trim()));
                }
                lstDocuments.ClearSelection();
            }
        }
        /// <summary>
        /// Same rule as for cover pages: no duplicate values and no empty value, with the list
        /// selection cleared afterwards.
        /// </summary>
        protected void btnAddSvrDoc_Click(object sender, EventArgs e)
        {
            if (ddlSvrDoc.Items.Count > 0)
            {
                RadListBoxItem findItem = lstDocuments.FindItemByValue(ddlSvrDoc.SelectedValue.Trim());
                if (findItem == null && !string.IsNullOrEmpty(ddlSvrDoc.SelectedValue.ToString()))
                {
                    lstDocuments.Items.Add(new RadListBoxItem(ddlSvrDoc.SelectedItem.Text.Trim(), ddlSvrDoc.SelectedValue.Trim()));
                }
                lstDocuments.ClearSelection();
            }
        }
        protected void btnRemove_Click(object sender, EventArgs e)
        {
            foreach (RadListBoxItem item in lstDocuments.SelectedItems)
            {
                item.Remove();
            }
        }
        /// <summary>
        /// Only the "send" button does anything, and only when the page validators pass; the button
        /// is disabled during Send and enabled again once it returns, all within the same request.
        /// </summary>
        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            switch (e.Item.Value.ToLower())
            {
                case ("send"):
                    if (!Page.IsValid) break;
                    e.Item.Enabled = false;
                    Send();
                    e.Item.Enabled = true;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Handles a client request whose argument starts with "ICSV" (any case); the rest of the
        /// argument, trimmed, is the search key. Imported address book bytes are read from
        /// Session["BroadcastImport"], merged like a normal retrieval, and then cleared, so
        /// repeating the same request does nothing.
        /// </summary>
        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument.ToUpperInvariant().StartsWith("ICSV"))
            {
                //capture the import contacts 
                if (Session["BroadcastImport"] != null)
                {
                    List<byte[]> lAddrBook = Session["BroadcastImport"] as List<byte[]>;
                    string searchKey = e.Argument.Remove(0, "ICSV".Length).Trim();
                    IGridRetrieval provGrid = ProviderBP.CreateGridRetrieval(delgID > 0 ? delgID : authUser.UserID);
                    DataTable tempTable = provGrid.GetFaxAddrDt(ddlCnt.SelectedValue.Trim(), searchKey, lAddrBook);
                    DataTable dtNew = new DataTable();
                    dtNew.Columns.Add("xSelect", typeof(bool));
                    dtNew.Columns["xSelect"].DefaultValue = true;

                    dtNew.Merge(tempTable);
                    ContactsDt = dtNew;
                    NewSelectedContact = true;
                    gvContacts.Rebind();
                    Session["BroadcastImport"] = null;
                }
            }

        }
        /// <summary>
        /// Unless a retrieval just failed, first saves the user's checkbox changes into ContactsDt
        /// (skipped right after a new list was loaded), then adjusts the grid columns for the
        /// category and clears the new-list flag. A dropdown value without '|' throws here and ends
        /// up as an empty grid plus a notification.
        /// </summary>
        protected void gvContacts_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            try
            {
                if (!hasError)
                {
                    string[] selectedItem = ddlCnt.SelectedValue.Trim().Split('|');
                    int selectedCat = Convert.ToInt32(selectedItem[1].Trim());

                    if (!NewSelectedContact)
                        CheckGrid(selectedCat);
                    PopulateGrid(selectedCat);
                    NewSelectedContact = false;
                }
                gvContacts.DataSource = ContactsDt;
            }
            catch (FXC3.FXCException fxcEx)
            {
                ContactsDt = new DataTable();
                gvContacts.DataSource = new DataTable();
                HandleException(fxcEx, notification);
            }
            catch (Exception aEx)
            {
                ContactsDt = new DataTable();
                gvContacts.DataSource = new DataTable();
                notification.SetNotification(aEx.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);

            }
        }
        #endregion

        #region helper

        /// <summary>
        /// Returns a new, empty table when nothing is stored, without saving it, so callers assign
        /// the table back after editing it, as CheckGrid does.
        /// </summary>
        private DataTable ContactsDt
        {
            get
            {
                object obj = this.ViewState["ContactsDt"];
                if (obj == null)
                    return new DataTable();
                else
                    return (DataTable)obj;
            }
            set
            {
                this.ViewState["ContactsDt"] = value;
            }
        }
        /// <summary>
        /// Defaults to true, so the first NeedDataSource of a page lifetime skips CheckGrid because
        /// there are no earlier grid items to read.
        /// </summary>
        private bool NewSelectedContact
        {
            get
            {
                object obj = this.ViewState["NewSelectedContact"];
                if (obj == null)
                    return true;
                else
                    return (bool)obj;
            }
            set
            {
                this.ViewState["NewSelectedContact"] = value;
            }
        }

        /// <summary>
        /// ViewState-backed flag set from chkNOS on first load; it reads true if it was never set.
        /// </summary>
        public bool MSS
        {
            get
            {
                object obj = this.ViewState["MSS"];
                if (obj == null)
                    return true;
                else
                    return (bool)obj;
            }
            set
            {
                this.ViewState["MSS"] = value;
            }
        }
        /// <summary>
        /// ViewState-backed flag set from chkNOF on first load; it reads true if it was never set.
        /// </summary>
        public bool MSF
        {
            get
            {
                object obj = this.ViewState["MSF"];
                if (obj == null)
                    return true;
                else
                    return (bool)obj;
            }
            set
            {
                this.ViewState["MSF"] = value;
            }
        }
        /// <summary>
        /// ViewState-backed flag set from chkBatch on first load; it reads true if it was never
        /// set.
        /// </summary>
        public bool MSB
        {
            get
            {
                object obj = this.ViewState["MSB"];
                if (obj == null)
                    return true;
                else
                    return (bool)obj;
            }
            set
            {
                this.ViewState["MSB"] = value;
            }
        }

        /// <summary>
        /// Copies each rendered grid item's Selected state into the matching row's xSelect. Rows
        /// are matched by xSeq for fax-forward, phonebook, email and fax address books, and by
        /// xAddressID for any other category. The first match ends the inner loop, and rows with no
        /// matching grid item keep their earlier value.
        /// </summary>
        private void CheckGrid(int selectedCat)
        {
            DataTable tempDt = ContactsDt;
            foreach (GridDataItem item in gvContacts.Items)
            {
                foreach (DataRow row in tempDt.Rows)
                {
                    // This test depends only on selectedCat, so every row of one call takes the
                    // same branch.
                    if (selectedCat == Convert.ToInt32(FXC3.BL.Data.AddBookType.FAXFORWARD_ADDR_BOOK) || selectedCat == Convert.ToInt32(FXC3.BL.Data.AddBookType.PHONEBOOK_ADDR_BOOK) || selectedCat == Convert.ToInt32(FXC3.BL.Data.AddBookType.EMAIL_ADDR_BOOK) || selectedCat == Convert.ToInt32(FXC3.BL.Data.AddBookType.FAX_ADDR_BOOK))
                    {
                        if (item["xSeq"].Text.Trim().Equals(row["xSeq"].ToString().Trim()))
                        {
                            row["xSelect"] = item.Selected;
                            break;
                        }
                    }
                    else
                    {
                        if (item["xAddressID"].Text.Trim().Equals(row["xAddressID"].ToString().Trim()))
                        {
                            row["xSelect"] = item.Selected;
                            break;
                        }
                    }
                }
            }
            ContactsDt = tempDt;
        }
        /// <summary>
        /// Runs only when the table has rows. It first cuts the grid back to its first seven
        /// columns, which removes columns added for an earlier phonebook load. For the phonebook
        /// category it then adds one bound column per data column beyond the five fixed ones: a
        /// table with xSeq, xCompanyName, xDisplayName, xDisplayAddress, xSelect and "Dept" gains a
        /// single "Dept" column.
        /// </summary>
        private void PopulateGrid(int selectedCat)
        {
            try
            {
                DataTable dt = ContactsDt;
                if (dt.Rows.Count > 0)
                {
                    if (gvContacts.MasterTableView.Columns.Count > 7)
                    {
                        // The clone keeps the column definitions, so the first seven can be added
                        // back after Clear empties the live collection.
                        GridTableView tableDefenition = gvContacts.MasterTableView.Clone();
                        gvContacts.MasterTableView.Columns.Clear();
                        for (int h = 0; h < 7; h++)
                        {
                            gvContacts.MasterTableView.Columns.Add(tableDefenition.Columns[h]);
                        }
                    }

                    if (selectedCat == Convert.ToInt32(FXC3.BL.Data.AddBookType.PHONEBOOK_ADDR_BOOK))
                    {
                        foreach (DataColumn col in dt.Columns)
                        {
                            if (col.ColumnName.ToUpperInvariant().Equals("XCOMPANYNAME") || col.ColumnName.ToUpperInvariant().Equals("XDISPLAYNAME") || col.ColumnName.ToUpperInvariant().Equals("XDISPLAYADDRESS") || col.ColumnName.ToUpperInvariant().Equals("XSELECT") || col.ColumnName.ToUpperInvariant().Equals("XSEQ"))
                            {
                                continue;
                            }
                            // The column's UniqueName comes from the data column's "ConfigID"
                            // extended property, the same value GetRecpList later sends as
                            // TrackCfgID.
                            gvContacts.MasterTableView.Columns.Add(new GridBoundColumn()
                            {
                                UniqueName = col.ExtendedProperties["ConfigID"].ToString().Trim(),
                                DataField = col.ColumnName,
                                HeaderText = col.ColumnName,
                                HeaderTooltip = col.ColumnName
                            });


                        }
                    }
                }
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                // Errors in column setup are shown as a notification, with the full exception
                // text, and are not rethrown, so binding continues with whatever columns exist.
                notification.SetNotification(ex.ToString(), FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }

        }
        /// <summary>
        /// Matches ConfigID ignoring case and surrounding spaces and takes the first match; if none
        /// matches, Find returns null and reading ConfigValue throws a NullReferenceException.
        /// </summary>
        private string GetUserSettingValue(List<UserConfig> list, string configID)
        {
            return list.Find((UserConfig uc) =>
            {
                return uc.ConfigID.ToUpperInvariant().Trim().Equals(configID.ToUpperInvariant().Trim());
            }).ConfigValue;
        }

        private void Send()
        {
            string msg = string.Empty;
            IObjRetrieval provObj = ProviderBP.CreateObjRetrieval(delgID > 0 ? delgID : authUser.UserID);
            // The schedule date becomes an empty string when no date is picked; the priority is
            // parsed from the dropdown value, so a non-numeric value throws before the try block
            // is reached.
            OBMessage obMsg = new OBMessage()
            {
                SenderName = txtSdrNm.Text.Trim(),
                SenderCompName = txtSdrComp.Text.Trim(),
                BillingCode = txtBillCode.Text.Trim(),
                Subject = txtSubj.Text.Trim(),
                Notes = txtNote.Text.Trim(),
                ScheduleDate = tpSchdDly.SelectedDate == null ? string.Empty : tpSchdDly.SelectedDate.ToString(),
                NotifySendBatch = chkBatch.Checked,
                NotifySendFailed = chkNOF.Checked,
                NotifySendSuccess = chkNOS.Checked,
                Priority = Convert.ToInt32(ddlPriority.SelectedValue.Trim())
            };

            List<OBDocument> docList = new List<OBDocument>();
            List<OBRecipient> recpList = new List<OBRecipient>();

            // Tracking records are collected once and passed unchanged to BroadcastMessage.
            List<TrackRec> trackRecList = tracking.GetTrackRecList();

            try
            {
                // Each list item's value is a document ID that is fetched again here. Type IDs
                // other than cover page, fax and HTTP attachment fall back to FAX_DOCUMENT, only
                // fax documents are marked for merging, and Sequence is the 1-based position in
                // the final list.
                foreach (RadListBoxItem item in lstDocuments.Items)
                {
                    Document document = provObj.GetDocument(Convert.ToInt64(item.Value));
                    DocTypes dt = DocTypes.FAX_DOCUMENT;
                    switch (document.DocTypeID)
                    {
                        case (Int32)DocTypes.COVERPAGE_DOCUMENT:
                            dt = DocTypes.COVERPAGE_DOCUMENT;
                            break;
                        case (Int32)DocTypes.FAX_DOCUMENT:
                            dt = DocTypes.FAX_DOCUMENT;
                            break;
                        case (Int32)DocTypes.HTTP_ATTACHMENT:
                            dt = DocTypes.HTTP_ATTACHMENT;
                            break;
                    }
                    OBDocument addDoc = new OBDocument()
                    {
                        AttachSourcePath = document.UploadPath,
                        DocType = dt,
                        DocumentID = document.DocumentID,
                        FileBytes = document.FileBytes,
                        FileName = document.DocName,
                        IsMerge = dt == DocTypes.FAX_DOCUMENT ? true : false,
                        Remove1stPage = false,
                        Sequence = docList.Count + 1,
                        StorageID = document.StorageID
                    };
                    docList.Add(addDoc);
                }

                #region Upload file

                // Uploaded files come after the listed documents, so their sequence numbers
                // continue: with two listed documents, the first upload gets Sequence 3.
                if (upAttchDoc.UploadedFiles.Count > 0)
                {
                    foreach (UploadedFile file in upAttchDoc.UploadedFiles)
                    {
                        // The buffer is sized to the reported ContentLength and filled from the
                        // upload stream.
                        byte[] AttachFileBytes = new byte[file.ContentLength];
                        file.InputStream.Read(AttachFileBytes, 0, AttachFileBytes.Length);

                        OBDocument addDoc = new OBDocument()
                        {
                            DocType = DocTypes.HTTP_ATTACHMENT,
                            FileBytes = AttachFileBytes,
                            FileName = file.FileName,
                            IsMerge = false,
                            Remove1stPage = false,
                            Sequence = docList.Count + 1,
                        };
                        docList.Add(addDoc);
                    }
                }
                #endregion


                // Checked only after uploads are counted, so an upload alone is enough; the thrown
                // Exception is caught below and shown as a notification, with the localized text
                // used when the resource exists.
                if (docList.Count == 0)
                {
                    msg = "No document(s) added!";
                    if (this.GetLocalResourceObject("ErrNoDoc") != null)
                    {
                        msg = this.GetLocalResourceObject("ErrNoDoc").ToString().Trim();
                    }
                    throw new Exception(msg);
                }

                string[] selectedItem = ddlCnt.SelectedValue.Trim().Split('|');
                int selectedCat = Convert.ToInt32(selectedItem[1].Trim());
                // Records the checkbox states posted with this request before recipients are read,
                // so the latest selection changes are the ones sent.
                CheckGrid(selectedCat);
                // Converting selectedCat to a string and back leaves its value unchanged.
                List<OBRecipient> lstRecp = GetRecpList(Convert.ToInt32(selectedCat.ToString()));

                if (lstRecp.Count == 0)
                {
                    msg = "No recipients added!";
                    if (this.GetLocalResourceObject("ErrNoRecp") != null)
                    {
                        msg = this.GetLocalResourceObject("ErrNoRecp").ToString().Trim();
                    }
                    throw new Exception(msg);
                }

                // The manager always runs as the signed-in user; when delegating, the delegator
                // and profile IDs are added so the send happens on their behalf.
                IUserManager provUsrMgr = new FXC3.BP.UserManager(authUser.UserID, authUser.IpAddress);
                if (delgID > 0)
                {
                    provUsrMgr.DelegatorID = delgID;
                    provUsrMgr.DelgProfileID = delgProf;
                }
                provUsrMgr.BroadcastMessage(obMsg, docList, lstRecp, trackRecList, chkSndMsgToMulCnt.Checked);
                msg = this.GetLocalResourceObject("ResultSent") == null ? "Broadcast message complete." : this.GetLocalResourceObject("ResultSent").ToString().Trim();
                notification.SetNotification(msg, FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                // Asks the opening window to refresh through rebindGrd, passing the result message
                // inside a quoted script argument.
                ajxManager.ResponseScripts.Add(string.Format("window.opener.rebindGrd('{0}','ok')", msg));
            }
            catch (FXC3.FXCException fxcEx)
            {
                HandleException(fxcEx, notification);
            }
            catch (Exception ex)
            {
                notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        /// <summary>
        /// Builds one recipient for each ContactsDt row whose xSelect is true. Phonebook rows use
        /// xDisplayAddress as both addresses and turn extra columns into tracking entries. Other
        /// categories read receipt flags and canonical and display addresses, then branch:
        /// fax-forward, fax and email books take notify addresses from xNotifyAddress, while the
        /// rest use xNotifyAddr plus contact type and address ID.
        /// </summary>
        private List<OBRecipient> GetRecpList(int cat)
        {
            List<OBRecipient> list = new List<OBRecipient>();
            DataTable dt = ContactsDt;
            foreach (DataRow row in dt.Rows)
            {
                // Convert.ToBoolean accepts only "True"/"False" text in any case; an empty value
                // throws FormatException, which Send reports as a notification.
                if (Convert.ToBoolean(row["xSelect"].ToString().Trim()))
                {
                    OBRecipient recp = new OBRecipient()
                    {
                        CompanyName = row["xCompanyName"].ToString().Trim(),
                        Name = row["xDisplayName"].ToString().Trim()
                    };

                    if (cat == Convert.ToInt32(AddBookType.PHONEBOOK_ADDR_BOOK))
                    {
                        recp.CanonicalAddr = row["xDisplayAddress"].ToString().Trim();
                        recp.DisplayAddr = row["xDisplayAddress"].ToString().Trim();
                        // When chkSndAsRaw is checked the raw address type is used; otherwise the
                        // phone type is used.
                        recp.AddressType = chkSndAsRaw.Checked ? Convert.ToInt32(FXC3.BL.Data.AddBookType.RAW_ADDR_BOOK) : Convert.ToInt32(FXC3.BL.Data.AddBookType.PHONE_ADDR_BOOK);

                        // More than five columns means extra phonebook fields are present beyond
                        // the five fixed ones skipped below.
                        if (dt.Columns.Count > 5)
                        {
                            foreach (DataColumn col in dt.Columns)
                            {
                                if (col.ColumnName.Trim().ToUpperInvariant().Equals("XSEQ") || col.ColumnName.Trim().ToUpperInvariant().Equals("XCOMPANYNAME") || col.ColumnName.Trim().ToUpperInvariant().Equals("XDISPLAYNAME") || col.ColumnName.Trim().ToUpperInvariant().Equals("XDISPLAYADDRESS") || col.ColumnName.Trim().ToUpperInvariant().Equals("XSELECT"))
                                {
                                    continue;
                                }
                                recp.TrackRecList.Add(new TrackRec()
                                {
                                    TrackCfgID = Convert.ToInt64(col.ExtendedProperties["ConfigID"].ToString().Trim()),
                                    DisplayLabel = col.ColumnName,
                                    TrackValue = row[col].ToString().Trim()
                                });
                            }
                        }
                    }
                    else
                    {
                        recp.IsRRSOn = Convert.ToBoolean(row["xIsRRSOn"].ToString().Trim());
                        recp.IsRRFOn = Convert.ToBoolean(row["xIsRRFOn"].ToString().Trim());
                        recp.CanonicalAddr = row["xCanonicalAddress"].ToString().Trim();
                        recp.DisplayAddr = row["xDisplayAddress"].ToString().Trim();

                        if (cat == Convert.ToInt32(AddBookType.FAXFORWARD_ADDR_BOOK) || cat == Convert.ToInt32(AddBookType.FAX_ADDR_BOOK) || cat == Convert.ToInt32(AddBookType.EMAIL_ADDR_BOOK))
                        {
                            recp.NotifyList = DataManipulate.GetNotifyAddrList(row["xNotifyAddress"].ToString().Trim());
                            // In this branch chkSndAsRaw can replace the row's address type; in
                            // the else branch below the row's own type is always kept.
                            recp.AddressType = chkSndAsRaw.Checked ? Convert.ToInt32(FXC3.BL.Data.AddBookType.RAW_ADDR_BOOK) : Convert.ToInt32(row["xAddressTypeID"].ToString().Trim());
                        }
                        else
                        {
                            recp.NotifyList = DataManipulate.GetNotifyAddrList(row["xNotifyAddr"].ToString().Trim());
                            recp.ContactTypeID = Convert.ToInt32(row["xContactTypeID"].ToString().Trim());
                            recp.AddressType = Convert.ToInt32(row["xAddressTypeID"].ToString().Trim());
                            recp.AddressID = Convert.ToInt64(row["xAddressID"].ToString().Trim());
                        }
                    }

                    list.Add(recp);
                }
            }
            return list;
        }
        #endregion
    }
}
