/*
 * Builds a filtered report page. On the first load it reads the domain ID from the dmnID query
 * value, fills a domain combo and a user combo from database queries and sets both date pickers to
 * now. Changing the domain re-queries the user list for the new selection. The generate button
 * creates a fresh report, copies the dates, filter combos, text boxes and the selected domain and
 * user into it, then calls its data-source method. intDomainID is re-parsed on every request,
 * including postbacks, so the button handler can pass it on.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using Telerik.Reporting;
using System.Threading;

using FXC3.DL.DC;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.BP;
using FXC3.Entity.Dir;

using report_lib.rp_TblGridRaw_byOwner;

namespace default_tblGrid_web_byOwner
{
    public partial class _Default : System.Web.UI.Page
    {
        /// <summary>
        /// Static, so every request shares one instance; LoadCulture hands it to the login manager.
        /// </summary>
        public static DbConnectionString connStr = new DbConnectionString(true);

        /// <summary>
        /// -1 means no dmnID was given; it selects the unfiltered domain query and is also sent to
        /// the report as the page's own domain.
        /// </summary>
        private long intDomainID = -1;
        private string strDomainID = "";

        private string userID = string.Empty; ///  用于多语言模式；

        protected void Page_Load(object sender, EventArgs e)
        {
            report_lib.ReportAccess.Demand(Context);
            // Read on every request, including postbacks, so intDomainID is restored before any
            // event handler uses it.
            strDomainID = Request.QueryString["dmnID"];
            userID = Request.QueryString["uid"];

            if (!String.IsNullOrEmpty(strDomainID))
            {
                // A non-numeric dmnID makes Convert.ToInt64 throw a FormatException, and the page
                // does not load.
                intDomainID = Convert.ToInt64 (strDomainID);
            }  

            // Binding only on the first request keeps the combo and date selections, which
            // rebinding on a postback would reset.
            if (!Page.IsPostBack)
            {

                RadDateTimePicker1.SelectedDate = DateTime.Now;
                RadDateTimePicker2.SelectedDate = DateTime.Now;

                DomainList_ComboBind(intDomainID);     /// 缺省状态下, 输入参数
                // The first user list follows the incoming domain ID, not the combo selection;
                // with no dmnID it queries domain -1.
                UserList_ComboBind(intDomainID.ToString());

            }

            // Runs on every request because a thread's culture is set per request, not carried
            // over from earlier ones.
            if (!String.IsNullOrEmpty(userID))
            {
                LoadCulture();
            }
        }

        ///  用于多语言模式；
        private void LoadCulture()
        {
            if (!String.IsNullOrEmpty(userID))
            {
                ILoginManager oLgnMgr = ProviderBP.CreateLoginMgr(Request.UserHostAddress, connStr);

                // Resolves the user name from the numeric uid, then the logged-user record
                // supplies the culture used for both UI text and date or number formatting.
                IObjectRetrievalBP oRetv = ProviderBP.CreateObjRetrieval(Convert.ToInt64(userID));

                string userName = oRetv.GetUser(Convert.ToInt64(userID)).UserName;

                LoggedUser oUser = oLgnMgr.GetLoggedUser(userName);
                Thread.CurrentThread.CurrentUICulture = oUser.UserCulture;
                Thread.CurrentThread.CurrentCulture = oUser.UserCulture;
            }
        }


        private void DomainList_ComboBind(long intDomainID)
        {
            string strSQL = "";

            /// 参数
            DataParameterCollection oParamColl = new DataParameterCollection();

            /// 5.1.8的 "ALL"命令选项 (只对Admin)
            if (intDomainID == -1)
            {
                // The UNION adds a pseudo row with ID -1 to the real domains, and the whole result
                // is ordered by name.
                strSQL = @"SELECT '( All Domains )' xDomainName,-1 xDomainID 
                    UNION
                    SELECT xDomainName,xDomainID FROM dbo.fxtb_Domains WITH (NOLOCK) ORDER BY xDomainName ASC";

            }
            else
            {
                // Lists only child domains joined to the caller's domain through the joints table,
                // plus the '( All Domains )' row.
                strSQL = @"SELECT '( All Domains )' xDomainName,-1 xDomainID 
                    UNION
                    SELECT d.xDomainName,d.xDomainID 
                    FROM dbo.fxtb_Domains_Joints j WITH (NOLOCK) 
	                    JOIN dbo.fxtb_Domains d WITH (NOLOCK) ON (j.xJntChildDomainID = d.xDomainID) 
                    WHERE j.xJntParentDomainID = @xMyDomainID 
                    ORDER BY xDomainName ASC";

                oParamColl.Add(new InputDataParameter("@xMyDomainID", intDomainID, System.Data.DbType.Int64));
            }

            /// Fill the ComboBox
            radCbbDomainList.DataSource = DbUtil.ExecuteQuery(strSQL, oParamColl, new DbConnectionString(true));

            radCbbDomainList.DataTextField = "xDomainName";
            // The ID column becomes SelectedValue, which the button handler parses as Int64.
            radCbbDomainList.DataValueField = "xDomainID";
            radCbbDomainList.DataBind();

        }


        private void UserList_ComboBind(string xDomainID)
        {
            // For example, selecting '( All Domains )' passes "-1", so the list holds the '( All
            // Users )' row plus any users whose xDomainID is -1.
            string strSQL = @"SELECT '( All Users )' xUserName,-1 xUserID 
                                UNION
                                SELECT xUserName,xUserID FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xDomainID = @xDomainID ORDER BY xUserName ASC";

            /// 参数
            DataParameterCollection oParamColl = new DataParameterCollection();
            oParamColl.Add(new InputDataParameter("@xDomainID", xDomainID, System.Data.DbType.Int64));


            /// Fill the ComboBox
            radCbbUserList.DataSource = DbUtil.ExecuteQuery(strSQL, oParamColl, new DbConnectionString(true));

            radCbbUserList.DataTextField = "xUserName";
            radCbbUserList.DataValueField = "xUserID";
            radCbbUserList.DataBind();

        }


        protected void radCbbDomainList_SelectedIndexChanged(object o, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // Rebinds the users for the chosen domain, so the user filter offers only that
            // domain's users.
            UserList_ComboBind(radCbbDomainList.SelectedValue);
        }

        protected void btnGenerateReport_Click(object sender, EventArgs e)
        {
            // Cleared first so that a failure in the steps below does not leave the report from an
            // earlier click on screen.
            ReportViewer1.Report = null;

            // An empty picker defaults to now, so the .Value reads below cannot throw.
            if (!RadDateTimePicker1.SelectedDate.HasValue)
            {
                RadDateTimePicker1.SelectedDate = DateTime.Now;
            }


            if (!RadDateTimePicker2.SelectedDate.HasValue)
            {
                RadDateTimePicker2.SelectedDate = DateTime.Now;
            }


            // Each click makes a new report. The lines below pass the dates both as string report
            // parameters and as typed fields. They pass the combo values and text boxes as
            // strings, parse the domain and user IDs to Int64 and add the page's incoming domain
            // ID. Finally they call the report's NeedDataSource method to load its data.
            ReportViewer1.Report = new report_lib.rp_TblGridRaw_byOwner.rp_TblGridRaw_byOwner();

            
            (((Telerik.Reporting.Report)(ReportViewer1.Report)) as rp_TblGridRaw_byOwner).ReportParameters["myStartDate"].Value = RadDateTimePicker1.SelectedDate.ToString();

            (((Telerik.Reporting.Report)(ReportViewer1.Report)) as rp_TblGridRaw_byOwner).ReportParameters["myEndDate"].Value = RadDateTimePicker2.SelectedDate.ToString();
            
            (ReportViewer1.Report as rp_TblGridRaw_byOwner).iStartDate = RadDateTimePicker1.SelectedDate.Value;

            (ReportViewer1.Report as rp_TblGridRaw_byOwner).iEndDate = RadDateTimePicker2.SelectedDate.Value;

            (ReportViewer1.Report as rp_TblGridRaw_byOwner).iStatus = radCbbStatusList.SelectedValue.ToString();
            (ReportViewer1.Report as rp_TblGridRaw_byOwner).iDirection = radCbbDirectionList.SelectedValue.ToString();

            (ReportViewer1.Report as rp_TblGridRaw_byOwner).iInclNotify = radCbbNotifyList.SelectedValue.ToString();

            (ReportViewer1.Report as rp_TblGridRaw_byOwner).iSenderName = radtxtboxSenderName.Text;
            (ReportViewer1.Report as rp_TblGridRaw_byOwner).iRecpName = radtxtboxRecpName.Text;
            (ReportViewer1.Report as rp_TblGridRaw_byOwner).iMsgNo = radtxtboxMsgNo.Text;
            (ReportViewer1.Report as rp_TblGridRaw_byOwner).iRecpAddr = radtxtboxRecpAddr.Text;

            (ReportViewer1.Report as rp_TblGridRaw_byOwner).iDomainID = Convert.ToInt64(radCbbDomainList.SelectedValue.ToString());
            (ReportViewer1.Report as rp_TblGridRaw_byOwner).iUserID = Convert.ToInt64(radCbbUserList.SelectedValue.ToString());


            (ReportViewer1.Report as rp_TblGridRaw_byOwner).iMyDomainID = intDomainID;


            /// Report载入
            (ReportViewer1.Report as report_lib.rp_TblGridRaw_byOwner.rp_TblGridRaw_byOwner).rp_TblGridRaw_byOwner_NeedDataSource();

        }
    }
}
