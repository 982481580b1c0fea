/*
 * Builds a filtered message report in an ASP.NET page. Page_Load checks report access, reads the
 * "uid" user id from the query string, seeds both date pickers with the current time on first load
 * and applies that user's culture to the request thread. Button1_Click takes a report scope from
 * the query string and the filters from the page controls, copies them into a new rp_TblGridRaw
 * instance, assigns it to the viewer and asks it to load its data.
 */
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.DL.DC;
using FXC3.Entity.Dir;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Threading;

namespace default_tblGrid_web
{
    public partial class _Default : System.Web.UI.Page
    {
        /// <summary>
        /// Static, so one connection-string object is shared by every request to this page.
        /// </summary>
        public static DbConnectionString connStr = new DbConnectionString(true);
        /// <summary>
        /// Set from the "uid" query value on each load; LoadCulture returns at once while it is
        /// empty.
        /// </summary>
        private string userid = string.Empty;
       

        protected void Page_Load(object sender, EventArgs e)
        {
            // Access is demanded before any query value is read or culture applied.
            report_lib.ReportAccess.Demand(Context);
            userid = Request.QueryString["uid"];
            // Seeds the pickers only on first load, so dates picked by the user survive postbacks.
            if (!this.Page.IsPostBack)
            {
                RadDateTimePicker1.SelectedDate = DateTime.Now;
                RadDateTimePicker2.SelectedDate = DateTime.Now;
            }
            if (!string.IsNullOrEmpty(userid))
            {
                LoadCulture();
            }
        }

        private void LoadCulture()
        {
            if (!string.IsNullOrEmpty(userid))
            {
                //add culture from entity to current culture
                ILoginManager oLoginManager = ProviderBP.CreateLoginMgr(Request.UserHostAddress, connStr);// to manage connection and details of loggedin user
                // Turns the numeric user id into a user name, because the login manager looks
                // logged-in users up by name.
                string uName = ProviderBP.CreateObjRetrieval(Convert.ToInt64(userid)).GetUser(Convert.ToInt64(userid)).UserName;
                LoggedUser oLogUser = oLoginManager.GetLoggedUser(uName);
                // Both UI and formatting cultures are replaced, so resource text and date or
                // number formats follow the user's setting.
                Thread.CurrentThread.CurrentUICulture = oLogUser.UserCulture;
                Thread.CurrentThread.CurrentCulture = oLogUser.UserCulture;
            }
        }

        /// <summary>
        /// ASP.NET calls this before Page_Load, while userid still holds the value it had when the
        /// page was created.
        /// </summary>
        protected override void InitializeCulture()
        {

            base.InitializeCulture();
            LoadCulture();
        }

      
        protected void Button1_Click(object sender, EventArgs e)
        {
            // Defaults to -1 with scope "ALL" when no scope key is in the query string.
            long myID = -1;
            string reportFor = "ALL";
            // Keys are tried in order usrID, dmnID, wcDmnID, and only the first non-empty one
            // counts: "?dmnID=5&wcDmnID=7" gives DOMAIN with id 5. A value that is not a number
            // makes Convert.ToInt64 throw.
            if (!string.IsNullOrEmpty(Request.QueryString["usrID"]))
            { 
                myID = Convert.ToInt64(Request.QueryString["usrID"]);
                reportFor = "USER";
            }
            else if (!string.IsNullOrEmpty(Request.QueryString["dmnID"]))
            {
                myID = Convert.ToInt64(Request.QueryString["dmnID"]);
                reportFor = "DOMAIN";
            }
            else if (!string.IsNullOrEmpty(Request.QueryString["wcDmnID"]))
            {
                myID = Convert.ToInt64(Request.QueryString["wcDmnID"]);
                reportFor = "DOMAIN & CHILD";

                // A child-inclusive domain id of 0 widens the scope to ALL but keeps myID at 0.
                if (myID == 0)
                { reportFor = "ALL"; }
            }

            ReportViewer1.Report = null;
            // An empty picker falls back to now, so the report always gets a start and an end
            // date.
            if (!RadDateTimePicker1.SelectedDate.HasValue)
            {
                RadDateTimePicker1.SelectedDate = DateTime.Now;
            }

            if (!RadDateTimePicker2.SelectedDate.HasValue)
            {
                RadDateTimePicker2.SelectedDate = DateTime.Now;
            }

            // The dates go in twice: as string report parameters and as typed DateTime properties.
            // Once every filter is set, rp_TblGridRaw_NeedDataSource is called to load the data.
            ReportViewer1.Report = new report_lib.rp_TblGridRaw.rp_TblGridRaw();
            (ReportViewer1.Report as report_lib.rp_TblGridRaw.rp_TblGridRaw).ReportParameters["myStartDate"].Value = RadDateTimePicker1.SelectedDate.ToString();
            (ReportViewer1.Report as report_lib.rp_TblGridRaw.rp_TblGridRaw).ReportParameters["myEndDate"].Value = RadDateTimePicker2.SelectedDate.ToString();


            (ReportViewer1.Report as report_lib.rp_TblGridRaw.rp_TblGridRaw).iStartDate = RadDateTimePicker1.SelectedDate.Value;
            (ReportViewer1.Report as report_lib.rp_TblGridRaw.rp_TblGridRaw).iStartDate = RadDateTimePicker1.SelectedDate.Value;
            (ReportViewer1.Report as report_lib.rp_TblGridRaw.rp_TblGridRaw).iEndDate = RadDateTimePicker2.SelectedDate.Value;
            (ReportViewer1.Report as report_lib.rp_TblGridRaw.rp_TblGridRaw).iStatus = RadComboBox1.SelectedValue.ToString();
            (ReportViewer1.Report as report_lib.rp_TblGridRaw.rp_TblGridRaw).iDirection = RadComboBox2.SelectedValue.ToString();
            (ReportViewer1.Report as report_lib.rp_TblGridRaw.rp_TblGridRaw).iInclNotify = RadComboBox3.SelectedValue.ToString();
            (ReportViewer1.Report as report_lib.rp_TblGridRaw.rp_TblGridRaw).iSenderName = RadTextBox1.Text;
            (ReportViewer1.Report as report_lib.rp_TblGridRaw.rp_TblGridRaw).iRecpName = RadTextBox2.Text;
            (ReportViewer1.Report as report_lib.rp_TblGridRaw.rp_TblGridRaw).iMsgNo = RadTextBox3.Text;
            (ReportViewer1.Report as report_lib.rp_TblGridRaw.rp_TblGridRaw).iRecpAddr = RadTextBox4.Text;
            (ReportViewer1.Report as report_lib.rp_TblGridRaw.rp_TblGridRaw).iMyID = myID;
            (ReportViewer1.Report as report_lib.rp_TblGridRaw.rp_TblGridRaw).iReportFor = reportFor;
            (ReportViewer1.Report as report_lib.rp_TblGridRaw.rp_TblGridRaw).rp_TblGridRaw_NeedDataSource();

        }
      
    }
}
