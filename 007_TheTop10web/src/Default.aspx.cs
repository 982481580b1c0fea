/*
 * Builds one of two top-ten reports for a chosen date range and shows it in a report viewer.
 * Page_Load checks report access and reads the user id and domain ids from the query string. On
 * first load it sets both date pickers to now, and it applies the user's culture whenever a user
 * id is given. Button1_Click works out a domain scope from those ids, picks a report from the
 * combo box, then fills in its dates, domain and scope and asks it for data.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Reporting.Processing;
using System.Threading;
using FXC3.BP;
using FXC3.DL.DC;

namespace TheTop10_web
{
    public partial class _Default : System.Web.UI.Page
    {
        /// <summary>
        /// Static, so every page instance and request shares this one connection setting;
        /// LoadCulture passes it to the login manager.
        /// </summary>
        public static DbConnectionString connStr = new DbConnectionString(true);
        /// <summary>
        /// Stays -1, with reportFor left at "ALL", when the query string has neither domain id.
        /// </summary>
        private long intDomainID = -1;
        private string childDomainID = string.Empty;
        private string strDomainID;
        private string reportFor = "ALL";
        private string userid = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs first on every request, postbacks included, before any query-string value is
            // read.
            report_lib.ReportAccess.Demand(Context);
            userid = Request.QueryString["uid"];
            strDomainID = Request.QueryString["dmnID"];
            childDomainID = Request.QueryString["wcDmnID"];

            // Only on first load, so a postback keeps the dates the user picked.
            if (!Page.IsPostBack)
            {
                RadDateTimePicker1.SelectedDate = DateTime.Now;
                RadDateTimePicker2.SelectedDate = DateTime.Now;
            }
            // Page_Load runs before the click handler, so the culture set here also governs how
            // the dates are turned into text in Button1_Click.
            if (!string.IsNullOrEmpty(userid))
            {
                LoadCulture();
            }
        }

        private void LoadCulture()
        {
            if (!string.IsNullOrEmpty(userid))
            {
                FXC3.BP.IF.Dir.ILoginManager iLoginMgr = FXC3.BP.ProviderBP.CreateLoginMgr(Request.UserHostAddress, connStr);
                // The numeric user id is resolved to a user name, and that name to the logged user
                // whose culture is applied; a non-numeric uid makes Convert.ToInt64 throw.
                string username = FXC3.BP.ProviderBP.CreateObjRetrieval(Convert.ToInt64(userid)).GetUser(Convert.ToInt64(userid)).UserName;
                FXC3.Entity.Dir.LoggedUser loggedUser = iLoginMgr.GetLoggedUser(username);

                Thread.CurrentThread.CurrentUICulture = loggedUser.UserCulture;
                Thread.CurrentThread.CurrentCulture = loggedUser.UserCulture;
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // dmnID wins when both ids are present. For example, dmnID=5 gives domain 5 with
            // "DOMAIN". wcDmnID=7 gives "DOMAIN & CHILD", and wcDmnID=0 falls back to "ALL" with
            // domain 0.
            if (!string.IsNullOrEmpty(strDomainID))
            {
                intDomainID = Convert.ToInt64(strDomainID);
                reportFor = "DOMAIN";
            }
            else if (!string.IsNullOrEmpty(childDomainID))
            {
                intDomainID = Convert.ToInt64(childDomainID);
                reportFor = "DOMAIN & CHILD";
                if (intDomainID == 0)
                {
                    reportFor = "ALL";
                }
            }
            // Cleared first, so a combo value other than "1" or "2" leaves the viewer empty.
            ReportViewer1.Report = null;

            // An empty picker falls back to now, so the .Value reads below never hit a null date.
            if (!RadDateTimePicker1.SelectedDate.HasValue)
            {
                RadDateTimePicker1.SelectedDate = DateTime.Now;
            }
            if (!RadDateTimePicker2.SelectedDate.HasValue)
            {
                RadDateTimePicker2.SelectedDate = DateTime.Now;
            }

            // The report parameters receive the dates as culture-formatted text, while the
            // report's own fields get the DateTime values.
            if (RadComboBox1.SelectedValue == "1")
            {
                ReportViewer1.Report = new report_lib.Top10Sender.Top10Sender();

                (ReportViewer1.Report as report_lib.Top10Sender.Top10Sender).ReportParameters["myStartDate"].Value = RadDateTimePicker1.SelectedDate.ToString();
                (ReportViewer1.Report as report_lib.Top10Sender.Top10Sender).ReportParameters["myEndDate"].Value = RadDateTimePicker2.SelectedDate.ToString();

                (ReportViewer1.Report as report_lib.Top10Sender.Top10Sender).iStartDate = RadDateTimePicker1.SelectedDate.Value;
                (ReportViewer1.Report as report_lib.Top10Sender.Top10Sender).iEndDate = RadDateTimePicker2.SelectedDate.Value;
                (ReportViewer1.Report as report_lib.Top10Sender.Top10Sender).myDomainID = intDomainID;
                (ReportViewer1.Report as report_lib.Top10Sender.Top10Sender).iReportFor = reportFor;
                (ReportViewer1.Report as report_lib.Top10Sender.Top10Sender).rp_Top10Sender_NeedDataSource();
            }
            // This is a separate if, but the two values exclude each other, so at most one report
            // is built.
            if (RadComboBox1.SelectedValue == "2")
            {
                ReportViewer1.Report = new report_lib.Top10Recp.Top10Recp();

                (ReportViewer1.Report as report_lib.Top10Recp.Top10Recp).ReportParameters["myStartDate"].Value = RadDateTimePicker1.SelectedDate.ToString();
                (ReportViewer1.Report as report_lib.Top10Recp.Top10Recp).ReportParameters["myEndDate"].Value = RadDateTimePicker2.SelectedDate.ToString();

                (ReportViewer1.Report as report_lib.Top10Recp.Top10Recp).iStartDate = RadDateTimePicker1.SelectedDate.Value;
                (ReportViewer1.Report as report_lib.Top10Recp.Top10Recp).iEndDate = RadDateTimePicker2.SelectedDate.Value;
                (ReportViewer1.Report as report_lib.Top10Recp.Top10Recp).myDomainID = intDomainID;
                (ReportViewer1.Report as report_lib.Top10Recp.Top10Recp).iReportFor = reportFor;
                (ReportViewer1.Report as report_lib.Top10Recp.Top10Recp).rp_Top10Recp_NeedDataSource();
            }
        }
    }
}
