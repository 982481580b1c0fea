/*
 * Drives a report page. On every request it reads the caller's user, domain and child-domain ids
 * from the query string and applies the user's culture to the request thread. When Button1 is
 * clicked, it builds the report picked in RadComboBox1 and hands it to ReportViewer1. Within a
 * postback, ASP.NET runs Page_Load before Button1_Click, so the query-string fields and the
 * culture are already set when the click handler reads them. The click handler turns those ids
 * into one numeric id plus a scope label, then fills the chosen report's start date, end date, id
 * and scope. For most reports it then calls that report's data-source method itself.
 */
using System;
using System.Threading;
using FXC3.DL.DC;
using FXC3.Entity.Dir;
using FXC3.BP;
using FXC3.BP.IF.Dir;




using Telerik.Reporting;
using report_lib;

using report_lib.PortUtilPct24hr;
using report_lib.TotalPages;

using report_lib.R1;
using report_lib.R2;
using report_lib.R3;
using report_lib.R4;
using report_lib.R5;
using report_lib.R6;
using report_lib.R8;
using report_lib.R9;

using report_lib.outboundPortUtilPct;
using report_lib.inboundPortUtilPct;

namespace report_webApp_Ajax
{
    public partial class _Default : System.Web.UI.Page
    {
        /// <summary>
        /// Raw usrID query-string value; when it is non-empty it takes priority over both domain
        /// ids in Button1_Click.
        /// </summary>
        private string strMyID;
        /// <summary>
        /// Raw uid value; it gates LoadCulture and is parsed there as a 64-bit number.
        /// </summary>
        private string userID = string.Empty;
        private string domainID = string.Empty;
        /// <summary>
        /// Raw wcDmnID value, consulted only when usrID and dmnID are both empty.
        /// </summary>
        private string childDomainID = string.Empty;
        /// <summary>
        /// Numeric id handed to the reports; it stays -1 when none of the three id parameters is
        /// present.
        /// </summary>
        private Int64 intMyID = -1;
        /// <summary>
        /// Scope label sent with the id: USER, DOMAIN, DOMAIN &amp; CHILD, or ALL, which is also
        /// the result when no id is given.
        /// </summary>
        private string reportFor = "ALL";
        /// <summary>
        /// Static, so one instance is shared by every request and every page instance; LoadCulture
        /// passes it to the login manager.
        /// </summary>
        public static DbConnectionString connStr = new DbConnectionString(true);

        protected void Page_Load(object sender, EventArgs e)
        {
            // The access check runs before any query-string value is read or any report is built.
            report_lib.ReportAccess.Demand(Context);
            userID = Request.QueryString["uid"];
            strMyID = Request.QueryString["usrID"];
            domainID = Request.QueryString["dmnID"];
            childDomainID = Request.QueryString["wcDmnID"];

            // The pickers default to now only on the first request; on postbacks they are left
            // untouched here.
            if (!this.Page.IsPostBack)
            {
                RadDateTimePicker1.SelectedDate = DateTime.Now;
                RadDateTimePicker2.SelectedDate = DateTime.Now;
            }

            // Culture is applied on every request, postbacks included, because it is set on the
            // current thread rather than stored; the date strings built in Button1_Click are
            // formatted in this culture.
            if (!string.IsNullOrEmpty(this.userID))
            {
                LoadCulture();
            }
        }

        /// <summary>
        /// Load user's culture
        /// </summary>
        private void LoadCulture()
        {
            if (!string.IsNullOrEmpty(userID))
            {
                //even if userid==-1 also refresh culture
                string ipAddress = Request.UserHostAddress;

                // The client IP address and the shared connection string go to the login manager;
                // uid must be numeric, or Convert.ToInt64 throws a FormatException on the next
                // line.
                ILoginManager usrLoginMgr = ProviderBP.CreateLoginMgr(ipAddress, connStr);
                // Resolves the numeric uid to a user name, which is the key GetLoggedUser takes.
                string userName = ProviderBP.CreateObjRetrieval(Convert.ToInt64(userID)).GetUser(Convert.ToInt64(userID)).UserName;

                LoggedUser loggedUser = usrLoginMgr.GetLoggedUser(userName);

                // Both cultures are set: the UI culture for resource lookup and the formatting
                // culture, which governs how SelectedDate.ToString() renders the myStartDate and
                // myEndDate parameters.
                Thread.CurrentThread.CurrentUICulture = loggedUser.UserCulture;
                Thread.CurrentThread.CurrentCulture = loggedUser.UserCulture;
            }
        }

        /// <summary>
        /// Builds the report for the item selected in RadComboBox1. Ids are tried in the order
        /// usrID, dmnID, wcDmnID, and the first non-empty one wins. For example, an empty usrID
        /// with dmnID "7" gives intMyID 7 and scope DOMAIN, even if wcDmnID is also set. A
        /// non-numeric id makes Convert.ToInt64 throw.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.strMyID))
            {
                intMyID = Convert.ToInt64(this.strMyID);

                reportFor = "USER";
            }
            else if (!string.IsNullOrEmpty(this.domainID))
            {
                intMyID = Convert.ToInt64(this.domainID);

                reportFor = "DOMAIN";
            }
            else if (!string.IsNullOrEmpty(this.childDomainID))
            {
                intMyID = Convert.ToInt64(this.childDomainID);

                reportFor = "DOMAIN & CHILD";

                // A child-domain id of 0 widens the scope to ALL while intMyID stays 0. For
                // example, wcDmnID "0" sends id 0 with ALL, while wcDmnID "12" sends 12 with
                // DOMAIN & CHILD.
                if (intMyID == 0)
                {
                    reportFor = "ALL";
                }
            }          


            // Clears the previous report first, so a selection that matches none of the branches
            // below leaves the viewer with no report.
            ReportViewer1.Report = null;


            Telerik.Reporting.Report report1 = new Telerik.Reporting.Report();
            

            // Empty pickers fall back to now, so the (DateTime) casts below never meet a null; no
            // ordering between start and end is enforced here.
            if (!RadDateTimePicker1.SelectedDate.HasValue)
            {
                RadDateTimePicker1.SelectedDate = DateTime.Now;
            }

            if (!RadDateTimePicker2.SelectedDate.HasValue)
            {
                RadDateTimePicker2.SelectedDate = DateTime.Now;
            }


            // Values 1 and 2 only set the report's typed fields; they pass no myStartDate or
            // myEndDate parameters and call no data-source method here.
            if (RadComboBox1.SelectedValue == "1")
            {
                ReportViewer1.Report = new report_lib.R1.R1();                                


                (ReportViewer1.Report as report_lib.R1.R1).startDate = (DateTime)RadDateTimePicker1.SelectedDate;
                (ReportViewer1.Report as report_lib.R1.R1).endDate = (DateTime)RadDateTimePicker2.SelectedDate;
                (ReportViewer1.Report as report_lib.R1.R1).iMyID = intMyID;
                (ReportViewer1.Report as report_lib.R1.R1).iReportFor = reportFor;
            }
            else if (RadComboBox1.SelectedValue == "2")
            {
                ReportViewer1.Report = new report_lib.R2.R2();

                (ReportViewer1.Report as report_lib.R2.R2).startDate = (DateTime)RadDateTimePicker1.SelectedDate;
                (ReportViewer1.Report as report_lib.R2.R2).endDate = (DateTime)RadDateTimePicker2.SelectedDate;
                (ReportViewer1.Report as report_lib.R2.R2).iMyID = intMyID;
                (ReportViewer1.Report as report_lib.R2.R2).iReportFor = reportFor;
            }
            else if (RadComboBox1.SelectedValue == "3")
            {
                // From here on, each branch sets the string parameters and the typed fields first
                // and calls the report's own NeedDataSource method last. This order puts the
                // dates, id and scope in place before that call runs.
                ReportViewer1.Report = new report_lib.R3.R3();

                (ReportViewer1.Report as report_lib.R3.R3).ReportParameters["myStartDate"].Value = RadDateTimePicker1.SelectedDate.ToString();
                (ReportViewer1.Report as report_lib.R3.R3).ReportParameters["myEndDate"].Value = RadDateTimePicker2.SelectedDate.ToString();

                (ReportViewer1.Report as report_lib.R3.R3).startDate = (DateTime)RadDateTimePicker1.SelectedDate;
                (ReportViewer1.Report as report_lib.R3.R3).endDate = (DateTime)RadDateTimePicker2.SelectedDate;
                (ReportViewer1.Report as report_lib.R3.R3).iMyID = intMyID;
                (ReportViewer1.Report as report_lib.R3.R3).iReportFor = reportFor;

                (ReportViewer1.Report as report_lib.R3.R3).myReport3_NeedDataSource();
            }
            else if (RadComboBox1.SelectedValue == "4")
            {
                ReportViewer1.Report = new report_lib.R4.R4();

                (ReportViewer1.Report as report_lib.R4.R4).ReportParameters["myStartDate"].Value = RadDateTimePicker1.SelectedDate.ToString();
                (ReportViewer1.Report as report_lib.R4.R4).ReportParameters["myEndDate"].Value = RadDateTimePicker2.SelectedDate.ToString();

                (ReportViewer1.Report as report_lib.R4.R4).startDate = (DateTime)RadDateTimePicker1.SelectedDate;
                (ReportViewer1.Report as report_lib.R4.R4).endDate = (DateTime)RadDateTimePicker2.SelectedDate;
                (ReportViewer1.Report as report_lib.R4.R4).iMyID = intMyID;
                (ReportViewer1.Report as report_lib.R4.R4).iReportFor = reportFor;

                (ReportViewer1.Report as report_lib.R4.R4).myReport4_NeedDataSource();
            }
            else if (RadComboBox1.SelectedValue == "5")
            {
                ReportViewer1.Report = new report_lib.R5.R5();

                (ReportViewer1.Report as report_lib.R5.R5).ReportParameters["myStartDate"].Value = RadDateTimePicker1.SelectedDate.ToString();
                (ReportViewer1.Report as report_lib.R5.R5).ReportParameters["myEndDate"].Value = RadDateTimePicker2.SelectedDate.ToString();

                (ReportViewer1.Report as report_lib.R5.R5).startDate = (DateTime)RadDateTimePicker1.SelectedDate;
                (ReportViewer1.Report as report_lib.R5.R5).endDate = (DateTime)RadDateTimePicker2.SelectedDate;
                (ReportViewer1.Report as report_lib.R5.R5).iMyID = intMyID;
                (ReportViewer1.Report as report_lib.R5.R5).iReportFor = reportFor;

                (ReportViewer1.Report as report_lib.R5.R5).myReport5_NeedDataSource();
            }
            else if (RadComboBox1.SelectedValue == "6")
            {
                ReportViewer1.Report = new report_lib.R6.R6();

                (ReportViewer1.Report as report_lib.R6.R6).ReportParameters["myStartDate"].Value = RadDateTimePicker1.SelectedDate.ToString();
                (ReportViewer1.Report as report_lib.R6.R6).ReportParameters["myEndDate"].Value = RadDateTimePicker2.SelectedDate.ToString();

                (ReportViewer1.Report as report_lib.R6.R6).startDate = (DateTime)RadDateTimePicker1.SelectedDate;
                (ReportViewer1.Report as report_lib.R6.R6).endDate = (DateTime)RadDateTimePicker2.SelectedDate;
                (ReportViewer1.Report as report_lib.R6.R6).iMyID = intMyID;
                (ReportViewer1.Report as report_lib.R6.R6).iReportFor = reportFor;

                (ReportViewer1.Report as report_lib.R6.R6).myReport6_NeedDataSource();
            }
            else if (RadComboBox1.SelectedValue == "8")
            {
                // The values jump from 6 to 8, so a combo value of 7 matches no branch and leaves
                // the viewer empty.
                ReportViewer1.Report = new report_lib.R8.R8();

                (ReportViewer1.Report as report_lib.R8.R8).ReportParameters["myStartDate"].Value = RadDateTimePicker1.SelectedDate.ToString();
                (ReportViewer1.Report as report_lib.R8.R8).ReportParameters["myEndDate"].Value = RadDateTimePicker2.SelectedDate.ToString();

                (ReportViewer1.Report as report_lib.R8.R8).startDate = (DateTime)RadDateTimePicker1.SelectedDate;
                (ReportViewer1.Report as report_lib.R8.R8).endDate = (DateTime)RadDateTimePicker2.SelectedDate;
                (ReportViewer1.Report as report_lib.R8.R8).iMyID = intMyID;
                (ReportViewer1.Report as report_lib.R8.R8).iReportFor = reportFor;

                (ReportViewer1.Report as report_lib.R8.R8).myReport8_NeedDataSource();
            }
            else if (RadComboBox1.SelectedValue == "9")
            {
                ReportViewer1.Report = new report_lib.R9.R9();

                (ReportViewer1.Report as report_lib.R9.R9).ReportParameters["myStartDate"].Value = RadDateTimePicker1.SelectedDate.ToString();
                (ReportViewer1.Report as report_lib.R9.R9).ReportParameters["myEndDate"].Value = RadDateTimePicker2.SelectedDate.ToString();

                (ReportViewer1.Report as report_lib.R9.R9).startDate = (DateTime)RadDateTimePicker1.SelectedDate;
                (ReportViewer1.Report as report_lib.R9.R9).endDate = (DateTime)RadDateTimePicker2.SelectedDate;
                (ReportViewer1.Report as report_lib.R9.R9).iMyID = intMyID;
                (ReportViewer1.Report as report_lib.R9.R9).iReportFor = reportFor;
                (ReportViewer1.Report as report_lib.R9.R9).myReport9_NeedDataSource();
            }
            else if (RadComboBox1.SelectedValue == "10")
            {
                // Reports 10 and 11 follow the same order as 3 to 9, each with a data-source
                // method named after its report class.
                ReportViewer1.Report = new report_lib.outboundPortUtilPct.rp_obPortUtilPct();

                (ReportViewer1.Report as report_lib.outboundPortUtilPct.rp_obPortUtilPct).ReportParameters["myStartDate"].Value = RadDateTimePicker1.SelectedDate.ToString();
                (ReportViewer1.Report as report_lib.outboundPortUtilPct.rp_obPortUtilPct).ReportParameters["myEndDate"].Value = RadDateTimePicker2.SelectedDate.ToString();

                (ReportViewer1.Report as report_lib.outboundPortUtilPct.rp_obPortUtilPct).startDate = (DateTime)RadDateTimePicker1.SelectedDate;
                (ReportViewer1.Report as report_lib.outboundPortUtilPct.rp_obPortUtilPct).endDate = (DateTime)RadDateTimePicker2.SelectedDate;
                
                (ReportViewer1.Report as report_lib.outboundPortUtilPct.rp_obPortUtilPct).iMyID = intMyID;
                (ReportViewer1.Report as report_lib.outboundPortUtilPct.rp_obPortUtilPct).iReportFor = reportFor;

                (ReportViewer1.Report as report_lib.outboundPortUtilPct.rp_obPortUtilPct).rp_obPortUtilPct_NeedDataSource();
            }
            else if (RadComboBox1.SelectedValue == "11")
            {
                ReportViewer1.Report = new report_lib.inboundPortUtilPct.rp_ibPortUtilPct();

                (ReportViewer1.Report as report_lib.inboundPortUtilPct.rp_ibPortUtilPct).ReportParameters["myStartDate"].Value = RadDateTimePicker1.SelectedDate.ToString();
                (ReportViewer1.Report as report_lib.inboundPortUtilPct.rp_ibPortUtilPct).ReportParameters["myEndDate"].Value = RadDateTimePicker2.SelectedDate.ToString();

                (ReportViewer1.Report as report_lib.inboundPortUtilPct.rp_ibPortUtilPct).startDate = (DateTime)RadDateTimePicker1.SelectedDate;
                (ReportViewer1.Report as report_lib.inboundPortUtilPct.rp_ibPortUtilPct).endDate = (DateTime)RadDateTimePicker2.SelectedDate;

                (ReportViewer1.Report as report_lib.inboundPortUtilPct.rp_ibPortUtilPct).iMyID = intMyID;
                (ReportViewer1.Report as report_lib.inboundPortUtilPct.rp_ibPortUtilPct).iReportFor = reportFor;

                (ReportViewer1.Report as report_lib.inboundPortUtilPct.rp_ibPortUtilPct).rp_ibPortUtilPct_NeedDataSource();
            }
            else if (RadComboBox1.SelectedValue == "12")
            {
                // Report 12 gets only the two dates; intMyID and reportFor are not passed, so the
                // user, domain and child-domain ids do not reach it.
                ReportViewer1.Report = new report_lib.PortUtilPct24hr.rp_PortUtilPct24hr();

                (ReportViewer1.Report as report_lib.PortUtilPct24hr.rp_PortUtilPct24hr).ReportParameters["myStartDate"].Value = RadDateTimePicker1.SelectedDate.ToString();
                (ReportViewer1.Report as report_lib.PortUtilPct24hr.rp_PortUtilPct24hr).ReportParameters["myEndDate"].Value = RadDateTimePicker2.SelectedDate.ToString();

                (ReportViewer1.Report as report_lib.PortUtilPct24hr.rp_PortUtilPct24hr).startDate = (DateTime)RadDateTimePicker1.SelectedDate;
                (ReportViewer1.Report as report_lib.PortUtilPct24hr.rp_PortUtilPct24hr).endDate = (DateTime)RadDateTimePicker2.SelectedDate;

                (ReportViewer1.Report as report_lib.PortUtilPct24hr.rp_PortUtilPct24hr).rp_PortUtilPct24hr_NeedDataSource();
            }
            else if (RadComboBox1.SelectedValue == "13")
            {
                // Report 13 receives the full set of dates, id and scope before its data-source
                // call, like reports 3 to 11.
                ReportViewer1.Report = new report_lib.TotalPages.rp_TotalPagesSortByOwner();

                (ReportViewer1.Report as report_lib.TotalPages.rp_TotalPagesSortByOwner).ReportParameters["myStartDate"].Value = RadDateTimePicker1.SelectedDate.ToString();
                (ReportViewer1.Report as report_lib.TotalPages.rp_TotalPagesSortByOwner).ReportParameters["myEndDate"].Value = RadDateTimePicker2.SelectedDate.ToString();

                (ReportViewer1.Report as report_lib.TotalPages.rp_TotalPagesSortByOwner).startDate = (DateTime)RadDateTimePicker1.SelectedDate;
                (ReportViewer1.Report as report_lib.TotalPages.rp_TotalPagesSortByOwner).endDate = (DateTime)RadDateTimePicker2.SelectedDate;
                (ReportViewer1.Report as report_lib.TotalPages.rp_TotalPagesSortByOwner).iMyID = intMyID;
                (ReportViewer1.Report as report_lib.TotalPages.rp_TotalPagesSortByOwner).iReportFor = reportFor;

                (ReportViewer1.Report as report_lib.TotalPages.rp_TotalPagesSortByOwner).rp_TotalPagesSortByOwner_NeedDataSource();
            }
        }
    }
}
