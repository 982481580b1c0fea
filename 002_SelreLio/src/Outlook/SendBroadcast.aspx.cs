/*
 * Drives a broadcast-send page. On first load it fills the sender fields, the notification
 * checkboxes and the cover-page, document, priority and address-book drop-downs from the retrieval
 * layer, using the ID parsed from the delg query value when it is positive and the logged-in
 * user's ID otherwise. The user then loads a contact table into gvContacts, either from the chosen
 * address book or from a CSV import left in Session. That table is kept in ViewState with a
 * leading xSelect column, so row selections survive postbacks. Sending copies the grid selection
 * back into the table, builds document and recipient lists and hands them to
 * UserManager.BroadcastMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Telerik.Web.UI;

using FXC3;
using FXC3.BL.Data;
using FXC3.BL.UT.Val;
using FXC3.Entity.Doc;
using FXC3.Entity.Dir;
using FXC3.Entity.Cfg;
using FXC3.Entity.Msg;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.Log;
using SelreLio.Common.UserControl;
using WelsaRix.Web.Common.UserControl;

namespace SelreLio.Outlook
{
    public partial class SendBroadcast : SessionManagementBase
    {
        #region Properties
        /// <summary>
        /// Parsed from the delg query value and left at 0 when that value is absent or not a
        /// number. A value above 0 makes most retrieval calls in this class, and the UserManager in
        /// Send, act for this ID instead of authUser.UserID.
        /// </summary>
        private long delgID = 0;
        /// <summary>
        /// Parsed from the pro query value, and only when delg is present. It is read by
        /// GetDelgProfile on first load and copied to UserManager.DelgProfileID in Send.
        /// </summary>
        private int delgProf = 0;

        /// <summary>
        /// Hold the dataTable of the contacts
        /// </summary>
        private DataTable ContactsDt
        {
            get
            {
                // ViewState survives postbacks, so the table loaded by one click is still there
                // when the grid rebinds or Send runs on a later request. When nothing is stored, a
                // new empty table is returned but not saved, so a caller that changes it must
                // assign it back.
                object dt = ViewState["ContactsDt"];
                if (dt == null) return new DataTable();
                return (DataTable)dt;
            }
            set
            {
                ViewState["ContactsDt"] = value;
            }
        }

        /// <summary>
        /// Used to check the currently selected grid, no need to check if its initial databinding. To avoid exceptions when items in grid
        /// are not selected yet.
        /// </summary>
        private bool NewSelectedContact
        {
            get
            {
                object nsc = ViewState["NewSelectedContact"];
                // True until gvContacts_NeedDataSource finishes a bind. btnRetrieveCntList_Click
                // and the CSV import set it back to true whenever a new table replaces the old
                // one.
                if (nsc == null) return true;
                return (bool)nsc;
            }
            set
            {
                ViewState["NewSelectedContact"] = value;
            }
        }

        /// <summary>
        /// This is an instance field, so it starts false on every request. Only the catch blocks of
        /// btnRetrieveCntList_Click set it, so the rebind later in that same request skips
        /// CheckGrid and PopulateGrid and binds the empty table.
        /// </summary>
        private bool hasError = false; // to check error in retrieving dt because its OK not to get anything from grids.

        /// <summary>
        /// Hold the settings for sending message as Success.
        /// </summary>
        public bool MSS
        {
            get
            {
                object mss = ViewState["MSS"];
                // Returns true until Page_Load stores the chkNOS value on first load. MSF and MSB
                // below follow the same pattern for chkNOF and chkBatch.
                if (mss == null) return true;
                return (bool)mss;
            }
            set
            {
                ViewState["MSS"] = value;
            }
        }

        /// <summary>
        /// Hold the settings for sending message as Failed.
        /// </summary>
        public bool MSF
        {
            get
            {
                object msf = ViewState["MSF"];
                if (msf == null) return true;
                return (bool)msf;
            }
            set
            {
                ViewState["MSF"] = value;
            }
        }

        /// <summary>
        /// Hold the settings for sending message as Batch.
        /// </summary>
        public bool MSB
        {
            get
            {
                object msb = ViewState["MSB"];
                if (msb == null) return true;
                return (bool)msb;
            }
            set
            {
                ViewState["MSB"] = value;
            }
        }
        #endregion // Properties

        #region Page
        protected void Page_Load(object sender, EventArgs e)
        {
            // check for delegation 
            if (!string.IsNullOrWhiteSpace(Request.QueryString["delg"]))
            {
                // TryParse leaves delgID at 0 for a non-numeric value, so a malformed delg falls
                // back to the logged-in user's ID in every delgID > 0 test below.
                long.TryParse(Request.QueryString["delg"].Trim(), out delgID);
                // pro is expected whenever delg is present. A non-numeric pro leaves delgProf at
                // 0.
                int.TryParse(Request.QueryString["pro"].Trim(), out delgProf);
            }
            else
                tracking.UserID = authUser.UserID;

            // Built for the ID chosen above. It is only used inside the first-load branch.
            FXC3.BP.IF.Retr.IObjRetrieval objretrv = ProviderBP.CreateObjRetrieval(delgID > 0 ? delgID : authUser.UserID);

            try
            {
                if (!Page.IsPostBack)
                {
                    // Joins the culture's first short-date pattern and first long-time pattern, so
                    // the scheduler shows both date and time. Under en-US, for example, this gives
                    // 'M/d/yyyy h:mm:ss tt'.
                    tpSchdDly.DateInput.DisplayDateFormat = string.Format("{0} {1}",
                                                                            System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('d')[0],
                                                                            System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('T')[0]);

                    // Settings are looked up by delgID itself, which is 0 when no delg value was
                    // given.
                    List<UserConfig> userSettings = objretrv.GetSendMsgSetting(Convert.ToInt64(delgID));

                    txtSdrNm.Text = authUser.DisplayName;
                    if (delgID > 0) // meaning on behalf of somebody
                    {
                        DelgProfile dp = objretrv.GetDelgProfile(delgProf);
                        string delgName = dp.DelegatorName;
                        // Falls back to an English template when the resource is missing. In it,
                        // {0} is the logged-in user's display name and {1} is the delegator's
                        // name.
                        string msg = GetLocalResourceObject("StrSendOnBehalf") == null ? "Sent by {0} on behalf of {1}" : GetLocalResourceObject("StrSendOnBehalf").ToString().Trim();
                        // When AllowSend equals 1, the delegator's name replaces the sender name
                        // outright. Any other value keeps both names through the template.
                        txtSdrNm.Text = dp.AllowSend == 1 ? delgName : string.Format(msg, txtSdrNm.Text.Trim(), delgName);
                    }

                    txtSdrComp.Text = GetUserSettingValue(userSettings, "COMPANY.NAME");

                    // Each notification setting is stored as an integer string, so '1' becomes
                    // true and '0' becomes false. A non-numeric value, or a config ID missing from
                    // the list, throws, and the generic catch below rethrows it.
                    chkNOF.Checked = Convert.ToBoolean(int.Parse(GetUserSettingValue(userSettings, "USER.MSG.SEND.FAIL")));
                    chkNOS.Checked = Convert.ToBoolean(int.Parse(GetUserSettingValue(userSettings, "USER.MSG.SEND.SUCCESS")));
                    chkBatch.Checked = Convert.ToBoolean(int.Parse(GetUserSettingValue(userSettings, "USER.MSG.SEND.BATCH")));

                    MSS = chkNOS.Checked;
                    MSF = chkNOF.Checked;
                    MSB = chkBatch.Checked;
                    
                    //get the data sources...in the ff order only: COVERPAGE, Document and Priority
                    List<RetrieveTypes> retrType = new List<RetrieveTypes>();
                    // The order of these Add calls decides which index each result takes in dsLst.
                    retrType.Add(RetrieveTypes.CoverPage);
                    retrType.Add(RetrieveTypes.ServerDocument);
                    retrType.Add(RetrieveTypes.MessagePriority);
                    List<IDictionary> dsLst = DataRetrieval.GetUserDataSources((delgID > 0 ? delgID : authUser.UserID), retrType);

                    // Indexes 0, 1 and 2 follow the order of retrType: cover pages, server
                    // documents, then priorities.
                    ddlCvrPg.DataSource = dsLst[0];
                    ddlSvrDoc.DataSource = dsLst[1];
                    ddlPriority.DataSource = Localize.PriorityList(dsLst[2]);

                    // Each address-book value is later split on '|', and its second part is read
                    // as the category number.
                    ddlCnt.DataSource = objretrv.GetBroadcastAddrBooks();

                    // A single page-wide DataBind binds every control to the sources assigned
                    // above.
                    Page.DataBind();
                }
                // Runs on every request, postbacks included, after the first-load setup.
                tracking.CreateTracking(false);
            }
            catch (FXCException fe)
            {
                // An FXCException is reported through the labeling control and the page keeps
                // rendering. Any other exception is rethrown.
                HandleException(fe, labeling);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion // Page

        #region Events

        /// <summary>
        /// Retrieves the grid based on the filter.
        /// </summary>
        protected void btnRetrieveCntList_Click(object sender, EventArgs e)
        {
            try
            {
                // because the settings page has no special del profiles (i.e. user from another domain), for obj retrieval we need to know the user id, which in this case
                // is either delegator or the logged in user
                FXC3.BP.IF.Retr.IGridRetrieval dg = ProviderBP.CreateGridRetrieval(delgID > 0 ? delgID : authUser.UserID);

                // A selected value without '|' leaves a one-element array, so the index 1 read
                // below throws and the generic catch reports it.
                string[] commaSeperated = ddlCnt.SelectedValue.Split('|');
                DataTable dt = new DataTable();

                // The second part is the category. For '12|6', the split gives ['12','6'], and
                // only category 6 receives the filter text. The full selected value, not just its
                // first part, is passed to GetFaxAddrDt.
                if (commaSeperated[1] == "6")
                {
                    dt = dg.GetFaxAddrDt(ddlCnt.SelectedValue, txtFilter.Text.Trim(), new List<byte[]>());
                }
                else
                {
                    dt = dg.GetFaxAddrDt(ddlCnt.SelectedValue, string.Empty, new List<byte[]>());
                }

                // The xSelect column is created first with a default of true. Merge then appends
                // the fetched columns after it, and every merged row starts out selected.
                DataTable messageDT = new DataTable();
                messageDT.Columns.Add("xSelect", typeof(bool));
                messageDT.Columns["xSelect"].DefaultValue = true;
                messageDT.Merge(dt);
                ContactsDt = messageDT;
                // Marks the table as new, so the next NeedDataSource skips CheckGrid, whose grid
                // items still belong to the previous list.
                NewSelectedContact = true;
            }
            catch (FXCException fe)
            {
                // Setting hasError and clearing the table makes the rebind below show an empty
                // grid instead of running CheckGrid and PopulateGrid on stale data.
                hasError = true;
                ContactsDt = new DataTable();
                HandleException(fe, labeling);
            }
            catch (System.Exception ex)
            {
                hasError = true;
                ContactsDt = new DataTable();
                labeling.SetLabel(ex.Message, isError: true);
            }

            // Runs on both the success and failure paths and raises gvContacts_NeedDataSource.
            gvContacts.Rebind();
        }

        /// <summary>
        /// tick all the check box in the RadGrid...default is select all
        /// </summary>
        protected void gvContacts_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // Only data rows are handled; header, footer and other item types pass through
            // untouched.
            if (e.Item is GridDataItem)
            {
                bool doSelect = true; // default is to select

                //if the cell text is not successfully parsed, then we need to read the value from the attributes. otherwise, seet the item selected
                if (!bool.TryParse(((e.Item as GridDataItem)["xSelect"].Text.Trim()), out doSelect))
                {
                    // A failed TryParse sets doSelect to false. A row whose cell text does not
                    // parse and that has no value attribute therefore stays unselected. When the
                    // attribute exists, its value decides instead.
                    if (((e.Item as GridDataItem)["xSelect"].Attributes["value"]) != null)
                    {
                        doSelect = Convert.ToBoolean(((e.Item as GridDataItem)["xSelect"].Attributes["value"]));
                    }
                }
                // This handler only ever selects. A false value leaves the item's Selected state
                // as it is.
                if (doSelect) (e.Item as GridDataItem).Selected = true;
            }
        }

        /// <summary>
        /// Add the cover page to the list.
        /// </summary>
        protected void btnAddCvrPg_Click(object sender, EventArgs e)
        {
            // An empty drop-down is skipped, so SelectedValue and SelectedItem are never read from
            // it.
            if (ddlCvrPg.Items.Count > 0)
            {
                // Looking the value up first keeps duplicates out of the list. An empty
                // SelectedValue is also ignored.
                RadListBoxItem lbi = lstDocuments.FindItemByValue(ddlCvrPg.SelectedValue.Trim());

                if ((lbi == null) && (!string.IsNullOrEmpty(ddlCvrPg.SelectedValue.ToString())))
                {
                    lstDocuments.Items.Add(new RadListBoxItem(ddlCvrPg.SelectedItem.Text.Trim(), ddlCvrPg.SelectedValue.Trim()));
                }

                // Clearing the selection means btnRemove_Click only acts on items the user selects
                // after this add.
                lstDocuments.ClearSelection();
            }
        }

        /// <summary>
        /// Add the server document to the list.
        /// </summary>
        protected void btnAddSvrDoc_Click(object sender, EventArgs e)
        {
            // Follows the same rules as btnAddCvrPg_Click. Cover pages and server documents share
            // lstDocuments, so a value already added through either drop-down is not added again.
            if (ddlSvrDoc.Items.Count > 0)
            {
                RadListBoxItem lbi = lstDocuments.FindItemByValue(ddlSvrDoc.SelectedValue.Trim());

                if ((lbi == null) && (!string.IsNullOrEmpty(ddlSvrDoc.SelectedValue.ToString())))
                {
                    lstDocuments.Items.Add(new RadListBoxItem(ddlSvrDoc.SelectedItem.Text.Trim(), ddlSvrDoc.SelectedValue.Trim()));
                }
                lstDocuments.ClearSelection();
            }
        }

        /// <summary>
        /// Remove the selected items in the list
        /// </summary>
        protected void btnRemove_Click(object sender, EventArgs e)
        {
            foreach (RadListBoxItem lbi in lstDocuments.SelectedItems)
            {
                lbi.Remove();
            }
        }

        protected void tlbMenu_ButtonClick(object sender, RadToolBarEventArgs e)
        {
            // The value is lower-cased, so 'send' matches regardless of its case. Any other button
            // value does nothing.
            switch (e.Item.Value.ToLower())
            {
                case "send":
                    // When validation fails, the handler stops and the button stays enabled.
                    if (!Page.IsValid) break;
                    // The button is disabled while Send runs and re-enabled once Send returns.
                    e.Item.Enabled = false;
                    string sender_name = txtSdrNm.Text.Trim();
                    string sender_uname = authUser.UserName;

                    if (Request.Params["pro"] != null)
                    {
                        FXC3.BP.IF.Retr.IObjRetrieval objRetrv = ProviderBP.CreateObjRetrieval(delgID > 0 ? delgID : authUser.UserID);
                        DelgProfile dp = objRetrv.GetDelgProfile(Convert.ToInt32(Request.Params["pro"].ToString().Trim()));
                    }
                    Send();
                    e.Item.Enabled = true;
                    break;
            }
        }

        protected void ajxManager_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // The prefix test ignores case. The first four characters are then removed and the
            // rest is trimmed; for example, 'icsv abc' gives the filter 'abc'.
            if (e.Argument.ToUpperInvariant().StartsWith("ICSV"))
            {
                // The session entry is expected to be a List<byte[]>. Any other type becomes null
                // through the as-cast.
                if (Session["BroadcastImport"] != null)
                {
                    List<byte[]> bsignedfilebyte = Session["BroadcastImport"] as List<byte[]>;
                    string checkFilter = e.Argument.Remove(0, "ICSV".Length).Trim();
                    FXC3.BP.IF.Retr.IGridRetrieval dg = ProviderBP.CreateGridRetrieval(delgID > 0 ? delgID : authUser.UserID);

                    // Unlike btnRetrieveCntList_Click, this passes the filter whatever the
                    // category, together with the imported bytes.
                    DataTable dt = dg.GetFaxAddrDt(ddlCnt.SelectedValue.Trim(), checkFilter, bsignedfilebyte);
                    // Built the same way as in btnRetrieveCntList_Click: the default-true xSelect
                    // column comes first, and NewSelectedContact is reset so CheckGrid is skipped
                    // on this rebind.
                    DataTable messageDT = new DataTable();
                    messageDT.Columns.Add("xSelect", typeof(bool));
                    messageDT.Columns["xSelect"].DefaultValue = true;
                    messageDT.Merge(dt);
                    ContactsDt = messageDT;
                    NewSelectedContact = true;
                    gvContacts.Rebind();

                    // lets clear the session data so ajx will not refresh host page one more time.
                    Session["BroadcastImport"] = null;
                }
            }
        }
        #endregion // Events

        #region Grid
        /// <summary>
        /// Main function that uses the retrieved dt from the db. We still need to check the grid for the changes of the values in the cell + manipulate that data.
        /// </summary>
        protected void gvContacts_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            try
            {
                /* ***************************
                if there are no errors master table will be checked...
                then it will be populated for the columns to be shown in the grid.
                *************************** */

                if (!hasError)
                {
                    string[] commaSeperated = ddlCnt.SelectedValue.Trim().Split('|');
                    // The category comes from the second '|'-separated part of the address-book
                    // value; for example, '4|7' gives 7.
                    int selectedCat = Convert.ToInt32(commaSeperated[1].Trim());

                    // CheckGrid copies the current row selections into xSelect before the table is
                    // rebound. It is skipped for a new table because the grid items still belong
                    // to the previous list.
                    if (!NewSelectedContact) CheckGrid(selectedCat);
                    PopulateGrid(selectedCat);

                    NewSelectedContact = false; // after populating grids and binding dt to grid, NewSelectedContact will be set to false 
                }

                // The table is bound even when hasError is set. In that case it is the empty table
                // stored by btnRetrieveCntList_Click.
                gvContacts.DataSource = ContactsDt;
            }
            catch (FXCException Ex)
            {
                // On failure, both the stored table and the grid source are reset, so the next
                // bind does not reuse the failing data.
                ContactsDt = new DataTable();
                gvContacts.DataSource = new DataTable();
                HandleException(Ex, labeling);
            }
            catch (Exception ex)
            {
                ContactsDt = new DataTable();
                gvContacts.DataSource = new DataTable();
                labeling.SetLabel(ex.ToString(), isError: true);
            }
        }

        /// <summary>
        /// Update the xselect value with the current grid selection.
        /// </summary>
        private void CheckGrid(int selectedCat)
        {
            // Works on the ViewState table and writes it back at the end, so the updated selection
            // is still there on the next postback.
            DataTable messageDT = ContactsDt;

            // updating the select value..pulling out the items or de-select them so they are not included in processing.
            foreach (GridDataItem item in gvContacts.Items)
            {
                // For each grid item, rows are scanned until one matches, and then the inner loop
                // breaks. A grid item that matches no row changes nothing.
                foreach (DataRow dr_message in messageDT.Rows)
                {
                    // Categories 7, 3, 5 and 6 match on xSeq; every other category matches on
                    // xAddressID.
                    if ((selectedCat == 7) || (selectedCat == 3) || (selectedCat == 5) || (selectedCat == 6)) //for handling... email, station id, unknown, dynamic  
                    {
                        if (((GridEditableItem)item)["xSeq"].Text.Trim().Equals(dr_message["xSeq"].ToString().Trim()))
                        {
                            // The grid item's selected state becomes the row's xSelect value,
                            // which GetRecpList reads to decide who receives the message.
                            dr_message["xSelect"] = item.Selected;
                            break;
                        }
                    }
                    else
                    {
                        if ((((GridEditableItem)item)["xAddressID"].Text.Trim().Equals(dr_message["xAddressID"].ToString().Trim())))
                        {
                            dr_message["xSelect"] = item.Selected;
                            break;
                        }
                    }
                }
            }
            ContactsDt = messageDT;
        }

        /// <summary>
        ///  Populate the grid with more columns from the data base..
        /// </summary>
        private void PopulateGrid(int selectedCat)
        {
            try
            {
                DataTable messageDT = ContactsDt;

                // An empty table adds no columns and leaves the existing ones as they are.
                if (messageDT.Rows.Count > 0)
                {
                    // The first seven columns are treated as fixed. Any beyond them come from an
                    // earlier call, so the view is cloned, its columns are cleared and the first
                    // seven are re-added from the clone.
                    if (gvContacts.MasterTableView.Columns.Count > 7)
                    {
                        GridTableView newMaster = gvContacts.MasterTableView.Clone();
                        gvContacts.MasterTableView.Columns.Clear();

                        for (int i = 0; i < 7; i++)
                        {
                            gvContacts.MasterTableView.Columns.Add(newMaster.Columns[i]);
                        }
                    }

                    // Only category 7 gets extra columns; other categories show just the fixed
                    // seven.
                    if (selectedCat == 7) //addr book is an email address 
                    {
                        foreach (DataColumn dc in messageDT.Columns)
                        {
                            // Every column other than the five named base columns becomes a bound
                            // grid column. For example, a table with those five plus one extra
                            // column gets exactly one new grid column.
                            if ((!dc.ColumnName.ToUpperInvariant().Equals("XCOMPANYNAME")) &&
                                (!dc.ColumnName.ToUpperInvariant().Equals("XDISPLAYNAME")) &&
                                (!dc.ColumnName.ToUpperInvariant().Equals("XDISPLAYADDRESS")) &&
                                (!dc.ColumnName.ToUpperInvariant().Equals("XSELECT")) &&
                                (!dc.ColumnName.ToUpperInvariant().Equals("XSEQ"))) //create column from db, EXCEPT XCompanyName	XDisplayName	XDisplayAddress	XSelect
                            {
                                GridColumnCollection gridColumnCollection = gvContacts.MasterTableView.Columns;
                                GridBoundColumn newColumn = new GridBoundColumn();
                                // The data column's ExtendedProperties must hold ConfigID,
                                // otherwise ToString throws and the catch below reports it.
                                // GetRecpList reads the same property as TrackCfgID.
                                newColumn.UniqueName = dc.ExtendedProperties["ConfigID"].ToString().Trim();   //for postback 
                                newColumn.DataField = dc.ColumnName;
                                newColumn.HeaderText = dc.ColumnName;
                                newColumn.HeaderTooltip = dc.ColumnName;
                                gridColumnCollection.Add(newColumn);
                            }
                        }
                    }
                }
            }
            catch (FXCException fe)
            {
                // Errors are reported but not rethrown, so gvContacts_NeedDataSource still binds
                // the table.
                HandleException(fe, labeling);
            }
            catch (Exception ex)
            {
                labeling.SetLabel(ex.ToString(), isError: true);
            }
        }

        #endregion // Grid

        #region Misc
        /// <summary>
        /// Get setting value by ID from user grid config settings
        /// </summary>
        /// <param name="list"></param>
        /// <param name="configID"></param>
        /// <returns></returns>
        private string GetUserSettingValue(List<UserConfig> list, string configID)
        {
            // Compares IDs after trimming and upper-casing both sides, and returns the first
            // match. When nothing matches, Find returns null and reading ConfigValue throws
            // NullReferenceException.
            return list.Find(delegate(UserConfig uc)
            {
                return uc.ConfigID.ToUpperInvariant().Trim().Equals(configID.ToUpperInvariant().Trim());
            }).ConfigValue;
        }

        private void Send()
        {
            string message = string.Empty;
            IObjRetrieval objRetrv = ProviderBP.CreateObjRetrieval(delgID > 0 ? delgID : authUser.UserID);
            // The message header is built from the form fields before the try block, so an
            // exception here, such as from a non-numeric priority value, is not caught in this
            // method.
            OBMessage msg = new OBMessage()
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
            List<OBDocument> docLst = new List<OBDocument>();
            List<OBRecipient> recipientLst = new List<OBRecipient>();
            // Tracking records are collected once and passed to BroadcastMessage alongside the
            // message.
            List<TrackRec> trackRecList = tracking.GetTrackRecList();

            try
            {
                // Generate List of OBDocument
                foreach (RadListBoxItem li in lstDocuments.Items)
                {
                    // Each list item's value is a document ID. The document is re-read here, so
                    // its bytes and storage details come from the retrieval layer rather than from
                    // the page.
                    Document doc = objRetrv.GetDocument(Convert.ToInt64(li.Value));
                    // DocTypeID values 1, 2 and 3 map to DOCUMENT, COVERPAGE and ATTACHMENT. Any
                    // other ID keeps the COVERPAGE default.
                    DocTypes docType = DocTypes.COVERPAGE;
                    switch (doc.DocTypeID)
                    {
                        case 1:
                            docType = DocTypes.DOCUMENT;
                            break;
                        case 2:
                            docType = DocTypes.COVERPAGE;
                            break;
                        case 3:
                            docType = DocTypes.ATTACHMENT;
                            break;
                    }
                    // Sequence follows list order starting at 1, so the third item gets 3. Only
                    // cover pages are marked IsMerge.
                    OBDocument obDoc = new OBDocument()
                    {
                        AttachSourcePath = doc.UploadPath,
                        DocType = docType,
                        DocumentID = doc.DocumentID,
                        FileBytes = doc.FileBytes,
                        FileName = doc.DocName,
                        IsMerge = docType == DocTypes.COVERPAGE,
                        Remove1stPage = false,
                        Sequence = docLst.Count + 1,
                        StorageID = doc.StorageID
                    };
                    docLst.Add(obDoc);
                }

                // Uploaded files are appended after the listed documents and continue the
                // sequence. For example, two listed documents and one upload give sequences 1, 2
                // and 3.
                if (upAttchDoc.UploadedFiles.Count > 0)
                {
                    foreach (UploadedFile file in upAttchDoc.UploadedFiles)
                    {
                        byte[] attByte = new byte[file.ContentLength];
                        file.InputStream.Read(attByte, 0, attByte.Length);
                        OBDocument attachDoc = new OBDocument();
                        attachDoc.DocType = DocTypes.ATTACHMENT;
                        attachDoc.FileBytes = attByte;
                        attachDoc.FileName = file.FileName;
                        attachDoc.IsMerge = false;
                        attachDoc.Remove1stPage = false;
                        attachDoc.Sequence = docLst.Count + 1;
                        docLst.Add(attachDoc);
                    }
                }

                // At least one document is required. The localized text replaces the English
                // default when the resource exists, and the thrown Exception lands in the generic
                // catch, which shows it on the label.
                if (docLst.Count == 0)
                {
                    message = "No document(s) added!";
                    if (GetLocalResourceObject("ErrNoDoc") != null)
                    {
                        message = GetLocalResourceObject("ErrNoDoc").ToString().Trim();
                    }

                    throw new Exception(message);
                }

                // Generate recipient list
                string[] commaSeperated = ddlCnt.SelectedValue.Trim().Split(new char[] { '|' });
                // The category is parsed the same way as in gvContacts_NeedDataSource, so
                // CheckGrid and GetRecpList pick the same match keys and columns.
                int selectedCat = Convert.ToInt32(commaSeperated[1].Trim());

                CheckGrid(selectedCat); // before generating recp list (must be the same as the sending function)
                List<OBRecipient> recpList = GetRecpList(selectedCat);

                // An empty recipient list is reported the same way as a missing document, and the
                // broadcast is never sent.
                if (recpList.Count == 0)
                {
                    message = "No recipients added!";
                    if (GetLocalResourceObject("ErrNoRecp") != null)
                    {
                        message = GetLocalResourceObject("ErrNoRecp").ToString().Trim();
                    }

                    throw new Exception(message);
                }

                // Broadcast Message
                IUserManager userMgr = new UserManager(authUser.UserID, authUser.IpAddress);
                // The delegation IDs are set only when delgID is positive. The manager itself is
                // created with the logged-in user's ID and IP either way.
                if (delgID > 0)
                {
                    userMgr.DelegatorID = delgID;
                    userMgr.DelgProfileID = delgProf;
                }

                userMgr.BroadcastMessage(msg, docLst, recpList, trackRecList, chkSndMsgToMulCnt.Checked);

                // The localized result text replaces the English default when the resource exists.
                message = GetLocalResourceObject("ResultSent") == null ? "Broadcast message complete." : GetLocalResourceObject("ResultSent").ToString().Trim();
                labeling.SetLabel(message, false);

                // Calls rebindGrd on the browser window behind this RadWindow, passing the result
                // text.
                ajxManager.ResponseScripts.Add(string.Format("GetRadWindow().BrowserWindow.rebindGrd('{0}')", message));
            }
            catch (FXCException fe)
            {
                HandleException(fe, labeling);
            }
            catch (Exception ex)
            {
                labeling.SetLabel(ex.Message, isError: true);
            }
        }

        /// <summary>
        /// For Broadcast...
        /// </summary>
        /// <returns></returns>
        private List<OBRecipient> GetRecpList(int cat)
        {
            List<OBRecipient> recipientLst = new List<OBRecipient>();

            //Recipient dt
            DataTable messageDT = ContactsDt;

            foreach (DataRow dr in messageDT.Rows)
            {
                // Only rows whose xSelect text converts to true are included. An empty xSelect
                // value makes Convert.ToBoolean throw FormatException, which Send's catch reports.
                if (Convert.ToBoolean(dr["xSelect"].ToString().Trim()))
                {
                    OBRecipient rcpt = new OBRecipient()
                    {
                        CompanyName = dr["xCompanyName"].ToString().Trim(),
                        Name = dr["xDisplayName"].ToString().Trim()
                    };


                    // For category 7, the display address fills both the canonical and display
                    // address. AddressType is 9 when chkSndAsRaw is checked, otherwise 2.
                    if (cat == 7) //email
                    {
                        rcpt.CanonicalAddr = dr["xDisplayAddress"].ToString().Trim();
                        rcpt.DisplayAddr = dr["xDisplayAddress"].ToString().Trim();
                        rcpt.AddressType = chkSndAsRaw.Checked ? 9 : 2;

                        // More than five columns means columns exist beyond the five base ones.
                        // For example, six columns give each recipient one TrackRec.
                        if (messageDT.Columns.Count > 5) //> 5 (the base columns...xSeq	xCompanyName	xDisplayName	xDisplayAddress	xSelect), if dynamic columns are available..use them for tracking
                        {
                            foreach (DataColumn dc in messageDT.Columns)
                            {
                                if ((!dc.ColumnName.Trim().ToUpperInvariant().Equals("XSEQ")) && //not columns below , because they are used up within
                                (!dc.ColumnName.Trim().ToUpperInvariant().Equals("XCOMPANYNAME")) &&
                                (!dc.ColumnName.Trim().ToUpperInvariant().Equals("XDISPLAYNAME")) &&
                                (!dc.ColumnName.Trim().ToUpperInvariant().Equals("XDISPLAYADDRESS")) &&
                                (!dc.ColumnName.Trim().ToUpperInvariant().Equals("XSELECT")))
                                {
                                    // Each extra column's ConfigID becomes TrackCfgID and the
                                    // row's cell value becomes TrackValue, matching the grid
                                    // columns PopulateGrid added.
                                    rcpt.TrackRecList.Add(new TrackRec()
                                    {
                                        TrackCfgID = Convert.ToInt64(dc.ExtendedProperties["ConfigID"].ToString().Trim()),
                                        DisplayLabel = dc.ColumnName,
                                        TrackValue = dr[dc].ToString().Trim()
                                    });
                                }
                            }
                        }
                    }
                    else
                    {
                        // Rows outside category 7 must have the xIsRRSOn, xIsRRFOn,
                        // xCanonicalAddress and xDisplayAddress columns; a missing column throws.
                        rcpt.IsRRSOn = Convert.ToBoolean(dr["xIsRRSOn"].ToString().Trim());
                        rcpt.IsRRFOn = Convert.ToBoolean(dr["xIsRRFOn"].ToString().Trim());
                        rcpt.CanonicalAddr = dr["xCanonicalAddress"].ToString().Trim();
                        rcpt.DisplayAddr = dr["xDisplayAddress"].ToString().Trim();

                        switch (cat)
                        {
                            case 3: //station id
                            case 6: //dynamic address
                            case 5: //unknown
                                // Categories 3, 5 and 6 read xNotifyAddress and take AddressType
                                // from the row unless chkSndAsRaw forces 9. They set no contact
                                // type or address ID.
                                rcpt.NotifyList = DataManipulate.GetNotifyAddrList(dr["xNotifyAddress"].ToString().Trim());
                                rcpt.AddressType = chkSndAsRaw.Checked == true ? 9 :
                                                        Convert.ToInt32(dr["xAddressTypeID"].ToString().Trim());
                                break;
                            default: //all contacts (local/external)
                                // Other categories read a column named xNotifyAddr, not
                                // xNotifyAddress. They always take AddressType from the row, so
                                // chkSndAsRaw has no effect here.
                                rcpt.NotifyList = DataManipulate.GetNotifyAddrList(dr["xNotifyAddr"].ToString().Trim());
                                rcpt.ContactTypeID = Convert.ToInt32(dr["xContactTypeID"].ToString().Trim());
                                rcpt.AddressType = Convert.ToInt32(dr["xAddressTypeID"].ToString().Trim());
                                rcpt.AddressID = Convert.ToInt64(dr["xAddressID"].ToString().Trim());
                                break;
                        }
                    }
                    recipientLst.Add(rcpt);
                }
            }

            // Returns an empty list when no row is selected, and Send treats that as an error.
            return recipientLst;
        }
        #endregion // Misc
    }
}
