/*
 * Shows the result of a test read of an external directory. The directory profile is taken from
 * session under the "id" query key, and the "data" query value carries "properties|pageSize". On
 * first load the admin manager reads the directory, and the page fills the search path, filter,
 * user count and attribute-map boxes. It also keeps the user list and the extra property names in
 * view state. grdReadDir_NeedDataSource then builds a DataTable from view state on every bind,
 * with sixteen fixed columns plus one per extra property, so paging does not read the directory
 * again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ServiceModel;
using System.Data;
using SelreLio.Common;
using Telerik.Web.UI;
using FXC3.BP.IF.Dir;
using FXC3.BP;
using System.Web.UI.WebControls;
using System.Web;
using FXC3.Entity;
using FXC3.Entity.Cfg;
using FXC3.Entity.AD;
using FXC3.Entity.Dir;

namespace SelreLio.Admin.DmnSetting
{
    public partial class aReadDirectorySync : AdminManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!this.Page.IsPostBack)
                {
                    // With no session entry for the id, nothing is read; ADUserList then returns
                    // an empty list and the grid shows no rows. A missing "id" makes Trim throw,
                    // and the general catch shows that.
                    if (Session[this.Request.QueryString["id"].Trim()] != null)
                    {
                        this.grdReadDir.PageSize = base.authUser.DefaultPageSize;

                        //Get read properties from query string
                        string prop = HttpUtility.UrlDecode(this.Request.QueryString["data"].Trim());
                        // For example, "title;department|500" gives PropToRead "title;department"
                        // and page size "500". Without a '|', data[1] throws and the error appears
                        // as a notification.
                        string[] data = prop.Split('|');

                        // The property names are kept in view state because later postback binds
                        // need them to rebuild the extra columns.
                        PropToRead = data[0].Trim();

                        string pageSize = data[1].Trim();

                        //Get external profile
                        ExtProfile prof = Session[this.Request.QueryString["id"].Trim()] as ExtProfile;

                        //Read directory
                        IAdminManager adMgr = ProviderBP.CreateAdminManager(base.authUser.UserID, base.authUser.IpAddress);

                        // A blank page size sends 0, and a value that is not numeric throws
                        // FormatException.
                        ReadResult result = adMgr.ReadDirectorySync(prof, PropToRead, string.IsNullOrWhiteSpace(pageSize) ? 0 : Convert.ToInt32(pageSize));

                        // DISPLAY ==================

                        //Sets the number of rows based on search path list
                        if (result.SearchPathList.Count > 1)
                        {
                            // The box becomes multi-line only for more than one path, with rows
                            // capped at four: two paths give two rows, seven give four.
                            this.txtSrchPath.TextMode = InputMode.MultiLine;
                            if (result.SearchPathList.Count > 4)
                                this.txtSrchPath.Rows = 4;
                            else
                                this.txtSrchPath.Rows = result.SearchPathList.Count;
                        }

                        //Concat list to displayable string
                        StringBuilder srchPath = new StringBuilder();
                        foreach (string path in result.SearchPathList)
                        {
                            // AppendLine puts each path on its own line and also leaves a trailing
                            // line break.
                            srchPath.AppendLine(path);
                        }

                        txtSrchPath.Text = srchPath.ToString();
                        txtSrchFilter.Text = result.SearchFilter;
                        txtTotalUsr.Text = result.ADUserList.Count.ToString();

                        //Get sync map list value
                        if (result.SyncMapList.Count > 0)
                        {
                            // Each box shows the active map entry for that key; a key with no
                            // active entry leaves the box empty.
                            txtDesc.Text = GetSyncMapValue(result.SyncMapList, "SYNC.MAP.DESC");
                            txtFirstNm.Text = GetSyncMapValue(result.SyncMapList, "SYNC.MAP.FIRSTNAME");
                            txtMidNm.Text = GetSyncMapValue(result.SyncMapList, "SYNC.MAP.MIDDLENAME");
                            txtLastNm.Text = GetSyncMapValue(result.SyncMapList, "SYNC.MAP.LASTNAME");
                            txtCompNm.Text = GetSyncMapValue(result.SyncMapList, "SYNC.MAP.COMPANY");
                            txtUsrNm.Text = GetSyncMapValue(result.SyncMapList, "SYNC.MAP.USERNAME");
                            txtFxNum.Text = GetSyncMapValue(result.SyncMapList, "SYNC.MAP.FAX");
                            txtEml.Text = GetSyncMapValue(result.SyncMapList, "SYNC.MAP.EMAIL");
                            txtRouteDigit.Text = GetSyncMapValue(result.SyncMapList, "SYNC.MAP.ROUTINGDIGITS");
                            txtTelNum.Text = GetSyncMapValue(result.SyncMapList, "SYNC.MAP.PHONE");
                            txtSyncID.Text = GetSyncMapValue(result.SyncMapList, "SYNC.MAP.SYNCID");
                            txtGroup.Text = GetSyncMapValue(result.SyncMapList, "SYNC.MAP.GROUP");
                            txtDistNm.Text = GetSyncMapValue(result.SyncMapList, "SYNC.MAP.DISTINGUISHEDNAME");
                            txtDispNm.Text = GetSyncMapValue(result.SyncMapList, "SYNC.MAP.DISPLAYNAME");
                            txtCP.Text = GetSyncMapValue(result.SyncMapList, "SYNC.MAP.COVERPAGE");
                        }

                        //Store list to viewstate for grid bind
                        this.ADUserList = result.ADUserList;

                        // This success note appears only when a session profile was found and the
                        // read did not throw.
                        this.notification.SetNotification((GetLocalResourceObject("resRead") == null ? "Read external directory is completed!" : GetLocalResourceObject("resRead").ToString()), FXCNotification.icon.ok, FXCNotification.Position.TopRight, -5, 5);
                    }
                }
            }
            catch (FXC3.FXCException fe)
            {
                base.HandleException(fe, this.notification);
            }
            catch (Exception ex)
            {
                this.notification.SetNotification(ex.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
            }
        }

        #region Properties

        /// <summary>
        /// Semicolon-separated names of extra directory properties, held in view state; returns an
        /// empty string before it is set.
        /// </summary>
        private string PropToRead
        {
            get
            {
                object o = this.ViewState["PropToRead"];
                if (o == null) return String.Empty;
                return (string)o;
            }
            set
            {
                this.ViewState["PropToRead"] = value;
            }
        }

        /// <summary>
        /// Users from the last read, held in view state so the grid can rebind on postbacks. It
        /// returns a new empty list when unset, so callers can check Count without a null test.
        /// </summary>
        private List<ADUser> ADUserList
        {
            get
            {
                object o = this.ViewState["ADUserList"];
                if (o == null) return new List<ADUser>();
                return (List<ADUser>)o;
            }
            set
            {
                this.ViewState["ADUserList"] = value;
            }
        }

        #endregion

        /// <summary>
        /// Strips the provider-type prefix plus one separator character from each SyncMapID,
        /// upper-cases the rest and compares it exactly with syncMapID. For example, provider type
        /// "AD" and ID "AD.sync.map.fax" give Substring(3) = "SYNC.MAP.FAX". Only active entries
        /// match, and Find returns the first. An ID shorter than the prefix plus one makes
        /// Substring throw.
        /// </summary>
        private string GetSyncMapValue(List<SyncMap> syncMapList, string syncMapID)
        {
            //Find by ID to load
            SyncMap foundItem = syncMapList.Find(sm => (sm.SyncMapID.Substring(sm.ProviderType.Length + 1).Trim().ToUpperInvariant().Equals(syncMapID) && sm.IsActive));

            // No active match yields an empty string rather than null.
            if (foundItem != null)
                return foundItem.SyncMapValue;
            else return String.Empty;
        }

        /// <summary>
        /// Column order matters: grdReadDir_NeedDataSource fills columns 0 to 15 by position in
        /// exactly this order. Headers are localized with English fallbacks, and extra property
        /// columns are appended after them by name.
        /// </summary>
        private DataTable GetTableSchema()
        {
            // Create Column for read options
            DataTable dt = new DataTable();
            dt.Columns.Add(GetLocalResourceObject("colOU") == null ? "Organization Unit" : GetLocalResourceObject("colOU").ToString().Trim());
            dt.Columns.Add(GetLocalResourceObject("colExist") == null ? "Existing User" : GetLocalResourceObject("colExist").ToString().Trim());
            dt.Columns.Add(GetLocalResourceObject("colUsn") == null ? "User Name" : GetLocalResourceObject("colUsn").ToString().Trim());
            dt.Columns.Add(GetLocalResourceObject("colDisplay") == null ? "Display Name" : GetLocalResourceObject("colDisplay").ToString().Trim());
            dt.Columns.Add(GetLocalResourceObject("colDesc") == null ? "Description" : GetLocalResourceObject("colDesc").ToString().Trim());
            dt.Columns.Add(GetLocalResourceObject("colFN") == null ? "First Name" : GetLocalResourceObject("colFN").ToString().Trim());
            dt.Columns.Add(GetLocalResourceObject("colLN") == null ? "Last Name" : GetLocalResourceObject("colLN").ToString().Trim());
            dt.Columns.Add(GetLocalResourceObject("colEmail") == null ? "E-mail" : GetLocalResourceObject("colEmail").ToString().Trim());
            dt.Columns.Add(GetLocalResourceObject("colFax") == null ? "Fax No" : GetLocalResourceObject("colFax").ToString().Trim());
            dt.Columns.Add(GetLocalResourceObject("colTel") == null ? "Tel No" : GetLocalResourceObject("colTel").ToString().Trim());
            dt.Columns.Add(GetLocalResourceObject("colRD") == null ? "Routing Digits" : GetLocalResourceObject("colRD").ToString().Trim());
            dt.Columns.Add(GetLocalResourceObject("colGrps") == null ? "Groups" : GetLocalResourceObject("colGrps").ToString().Trim());
            dt.Columns.Add(GetLocalResourceObject("colCN") == null ? "Company Name" : GetLocalResourceObject("colCN").ToString().Trim());
            dt.Columns.Add(GetLocalResourceObject("colDN") == null ? "Distinguished Name" : GetLocalResourceObject("colDN").ToString().Trim());
            dt.Columns.Add(GetLocalResourceObject("colCP") == null ? "Cover Page" : GetLocalResourceObject("colCP").ToString().Trim());
            dt.Columns.Add(GetLocalResourceObject("colPrio") == null ? "Priority" : GetLocalResourceObject("colPrio").ToString().Trim());

            // Create additional read options as column
            if (!String.IsNullOrWhiteSpace(PropToRead))
            {
                // Empty entries are dropped, so "a;;b;" gives just "a" and "b".
                string[] arrPropToRead = PropToRead.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string p in arrPropToRead)
                {
                    // A property listed twice, or one named like a fixed header, makes Columns.Add
                    // throw DuplicateNameException.
                    dt.Columns.Add(p.Trim());

                    GridBoundColumn gbc = new GridBoundColumn()
                    {
                        HeaderText = p.Trim(),
                        HeaderTooltip = p.Trim(),
                        UniqueName = p.Trim(),
                        DataField = p.Trim()
                    };
                    // This method runs on every bind, so a grid column is added only when no
                    // column with that unique name exists yet.
                    if (grdReadDir.MasterTableView.Columns.FindByUniqueNameSafe(p.Trim()) == null)
                        grdReadDir.MasterTableView.Columns.Add(gbc);
                }
            }

            return dt;
        }

        protected void grdReadDir_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // The schema, including the extra columns, is rebuilt on every bind from the
            // view-state property list.
            DataTable dt = this.GetTableSchema();

            if (ADUserList.Count > 0)
            {
                // The same split as in GetTableSchema, so the names match the extra DataTable
                // columns.
                string[] arrPropToRead = PropToRead.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (ADUser adu in ADUserList)
                {
                    // Do data binding
                    DataRow row = dt.NewRow();

                    row[0] = adu.OrgUnit;
                    // Shows the localized "Yes" when the directory user has a UserID above zero,
                    // otherwise "No", each with an English fallback.
                    row[1] = (adu.UserID > 0 ? (GetGlobalResourceObject("Common", "Yes") == null ? "Yes" : GetGlobalResourceObject("Common", "Yes").ToString().Trim()) : (GetGlobalResourceObject("Common", "No") == null ? "No" : GetGlobalResourceObject("Common", "No").ToString().Trim()));
                    row[2] = adu.ADUserName;
                    row[3] = adu.UserContact.DisplayName;
                    row[4] = adu.Description;
                    row[5] = adu.UserContact.FirstName;
                    row[6] = adu.UserContact.LastName;
                    row[10] = adu.RoutingDigits;
                    row[11] = adu.SecurityGroups;
                    row[12] = adu.UserContact.CompName;
                    row[13] = adu.DistinguishedName;
                    row[14] = adu.CoverPage;
                    row[15] = adu.Priority;

                    //Find contact addresses
                    foreach (ContactAddress ca in adu.UserContact.AddressList)
                    {
                        // Address type 1 goes to the E-mail column (7), 2 to Fax (8) and 10 to Tel
                        // (9). Other types are ignored, and when one type appears twice the last
                        // one wins.
                        switch (ca.AddressTypeID)
                        {
                            case 1:
                                row[7] = ca.DisplayAddress;
                                break;
                            case 2:
                                row[8] = ca.DisplayAddress;
                                break;
                            case 10:
                                row[9] = ca.DisplayAddress;
                                break;
                        }
                    }

                    if (arrPropToRead.Length > 0)
                    {
                        foreach (string s in arrPropToRead)
                        {
                            // Each extra value is written to the column with the same name,
                            // trimmed, with CRLF pairs replaced by "<br/>" tags.
                            row[s.Trim()] = adu.PropToLoad[s.Trim()].Trim().Replace("\r\n", "<br/>");
                        }
                    }

                    dt.Rows.Add(row);
                }
            }

            // The table is bound even when it has no rows, so the grid still shows its columns.
            grdReadDir.DataSource = dt;
        }
    }
}
