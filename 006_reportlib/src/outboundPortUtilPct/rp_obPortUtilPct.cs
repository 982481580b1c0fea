/*
 * Builds the data for a Telerik report of outbound port utilisation. A caller sets a date range, a
 * scope keyword and an ID through write-only properties, then calls
 * rp_obPortUtilPct_NeedDataSource. That method picks one of four SQL queries by the keyword and
 * assigns the rows to the report's DataSource. Each row is one completion day, agent and port,
 * with a percentage text column for each hour from x6am to x18pm. The properties only copy into
 * private fields that the method reads when it runs, so they must be set before the call; later
 * changes take effect only if it is called again.
 */
using System;
using Telerik.Reporting;
using Telerik.Reporting.Drawing;
using Telerik.Reporting.Processing;
using System.Data;
using Telerik.Reporting.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;

namespace report_lib.outboundPortUtilPct
{
    /// <summary>
    /// Summary description for rp_obPortUtilPct.
    /// </summary>
    public partial class rp_obPortUtilPct : Telerik.Reporting.Report
    {
        #region Report items
        /// <summary>
        /// Sections, groups, panels and text boxes that make up the report layout; the methods in
        /// this class body never touch them directly.
        /// </summary>
        private Telerik.Reporting.PageHeaderSection pageHeader;
        private Telerik.Reporting.DetailSection detail;
        private Telerik.Reporting.PageFooterSection pageFooter;
        private Telerik.Reporting.TextBox textBox32;
        private Telerik.Reporting.TextBox textBox31;
        private Telerik.Reporting.TextBox textBox30;
        private Telerik.Reporting.TextBox textBox29;
        private Telerik.Reporting.TextBox textBox28;
        private Telerik.Reporting.TextBox textBox27;
        private Telerik.Reporting.TextBox textBox26;
        private Telerik.Reporting.TextBox textBox25;
        private Telerik.Reporting.TextBox textBox24;
        private Telerik.Reporting.TextBox textBox23;
        private Telerik.Reporting.TextBox textBox22;
        private Telerik.Reporting.TextBox textBox21;
        private Telerik.Reporting.TextBox textBox20;
        private Telerik.Reporting.TextBox textBox19;
        private Telerik.Reporting.Group group1;
        private Telerik.Reporting.GroupFooterSection groupFooterSection1;
        private Telerik.Reporting.GroupHeaderSection groupHeaderSection1;
        private Telerik.Reporting.Group group2;
        private Telerik.Reporting.GroupFooterSection groupFooterSection2;
        private Telerik.Reporting.GroupHeaderSection groupHeaderSection2;
        private Telerik.Reporting.Panel panel2;
        private Telerik.Reporting.TextBox textBox36;
        private Telerik.Reporting.TextBox textBox35;
        private Telerik.Reporting.TextBox textBox37;
        private Telerik.Reporting.TextBox textBox38;
        private Telerik.Reporting.TextBox textBox39;
        private Telerik.Reporting.TextBox textBox40;
        private Telerik.Reporting.TextBox textBox41;
        private Telerik.Reporting.TextBox textBox42;
        private Telerik.Reporting.TextBox textBox43;
        private Telerik.Reporting.TextBox textBox44;
        private Telerik.Reporting.TextBox textBox45;
        private Telerik.Reporting.TextBox textBox46;
        private Telerik.Reporting.TextBox textBox47;
        private Telerik.Reporting.TextBox textBox48;
        private Telerik.Reporting.ReportHeaderSection reportHeaderSection1;
        private Telerik.Reporting.TextBox textBox2;
        private Telerik.Reporting.TextBox textBox1;
        private Telerik.Reporting.TextBox textBox3;
        private Telerik.Reporting.TextBox textBox4;
        private Telerik.Reporting.Panel panel1;
        private Telerik.Reporting.TextBox textBox11;
        private Telerik.Reporting.TextBox textBox17;
        private Telerik.Reporting.TextBox textBox16;
        private Telerik.Reporting.TextBox textBox15;
        private Telerik.Reporting.TextBox textBox14;
        private Telerik.Reporting.TextBox textBox13;
        private Telerik.Reporting.TextBox textBox12;
        private Telerik.Reporting.TextBox textBox18;
        private Telerik.Reporting.TextBox textBox10;
        private Telerik.Reporting.TextBox textBox9;
        private Telerik.Reporting.TextBox textBox8;
        private Telerik.Reporting.TextBox textBox6;
        private Telerik.Reporting.TextBox textBox7;
        private Telerik.Reporting.TextBox textBox5;
        private Telerik.Reporting.TextBox textBox33;
        private Telerik.Reporting.TextBox pageInfoTextBox;
        private Telerik.Reporting.Panel panel3;
        #endregion

        #region Variables declaration...
        private System.DateTime sdate = System.DateTime.Now;
        private System.DateTime edate = System.DateTime.Now;
        private string rValue = string.Empty;
        private long rMyID = -1;
        /// <summary>
        /// Scope keyword compared exactly against "USER", "DOMAIN" and "DOMAIN &amp; CHILD"; any
        /// other value, including the default empty string, selects the unfiltered query.
        /// </summary>
        private string rReportFor = string.Empty;
        #endregion

        #region Public properties
        /// <summary>
        /// Write-only: there is no getter, so the value can only be read back through the sdate
        /// field inside the class.
        /// </summary>
        public System.DateTime startDate
        {
            set { this.sdate = value; }
        }
        /// <summary>
        /// Write-only counterpart of startDate, stored in edate.
        /// </summary>
        public System.DateTime endDate
        {
            set { this.edate = value; }
        }

        public string reportValue
        {
            set { this.rValue = value; }
        }
        /// <summary>
        /// Write-only; whether the value is read as a user ID or a domain ID depends on iReportFor
        /// at the time the data method runs.
        /// </summary>
        public long iMyID
        {
            set { this.rMyID = value; }
        }
        /// <summary>
        /// Write-only; must hold one of the three exact keywords for a filtered query, otherwise
        /// every row from the dispersal function is reported.
        /// </summary>
        public string iReportFor
        {
            set { this.rReportFor = value; }
        }
        #endregion
        /// <summary>
        /// Sets up the designer layout and leaves the report without data; the caller must set the
        /// properties and then call rp_obPortUtilPct_NeedDataSource to fill it.
        /// </summary>
        public rp_obPortUtilPct()
        {
            //
            // Required for telerik Reporting designer support
            //
            this.InitializeComponent();
            // Clears any data source so the report shows no rows until the data method assigns
            // one.
            this.DataSource = null;
            // Formats report values with the culture of the thread that constructs the report, not
            // the one that later renders it.
            this.Culture = System.Globalization.CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Takes no event arguments and returns nothing; its only effect is replacing DataSource.
        /// Any exception from building parameters or running the query is caught, and DataSource
        /// then keeps its previous value (null if this is the first call).
        /// </summary>
        public void rp_obPortUtilPct_NeedDataSource()
        {
            // Receives exactly one of the four query texts below; every branch assigns it before
            // the query runs.
            string sqlQ = "";

            try
            {
                // Both date parameters are added in every branch, because each query passes them
                // to dbo.fxfn_XmitTimeDisperse_get; the ID parameter is added only in branches
                // whose query references it.
                FXC3.DL.DC.DataParameterCollection dpc = new FXC3.DL.DC.DataParameterCollection();
                dpc.Add(new FXC3.DL.DC.InputDataParameter("@xStartDate", this.sdate, System.Data.DbType.DateTime));
                dpc.Add(new FXC3.DL.DC.InputDataParameter("@xEndDate", this.edate, System.Data.DbType.DateTime));

                // The == comparison is ordinal and case-sensitive, so "user" or "USER " falls
                // through to the unfiltered query.
                if (rReportFor == "USER")
                {
                    // Per-hour column: the summed value is divided by 3600.00, capped at 1,
                    // multiplied by 100, rounded to one decimal and suffixed with '%'. For
                    // example, 1200 gives 0.333… → 33.3 → '33.3%', and 5400 gives 1.5 → capped at
                    // 1 → '100.0%'. Inner joins keep only transmits whose message has the given
                    // user. The LEFT JOIN on agents keeps transmits with no agent row and labels
                    // them with the placeholder text. Style 101 turns the completion date into
                    // mm/dd/yyyy text, so each day is one group and xByDate sorts as a string.
                    sqlQ = @"SELECT CONVERT(varchar,t2.xCompleteDate,101) xByDate                    
                            ,CASE WHEN a.xServerName = N'' OR a.xServerName IS NULL THEN N'* agent does not exists' ELSE a.xServerName END xAgentName
                            ,t2.xPortNo
                            ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x6am)/3600.00 > 1 THEN 1 ELSE SUM(f.x6am)/3600.00 END * 100)) + N'%' x6am
                            ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x7am)/3600.00 > 1 THEN 1 ELSE SUM(f.x7am)/3600.00 END * 100)) + N'%' x7am
                            ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x8am)/3600.00 > 1 THEN 1 ELSE SUM(f.x8am)/3600.00 END * 100)) + N'%' x8am
                            ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x9am)/3600.00 > 1 THEN 1 ELSE SUM(f.x9am)/3600.00 END * 100)) + N'%' x9am
                            ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x10am)/3600.00 > 1 THEN 1 ELSE SUM(f.x10am)/3600.000 END * 100)) + N'%' x10am
                            ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x11am)/3600.00 > 1 THEN 1 ELSE SUM(f.x11am)/3600.00 END * 100)) + N'%' x11am
                            ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x12pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x12pm)/3600.00 END * 100)) + N'%' x12pm
                            ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x13pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x13pm)/3600.00 END * 100)) + N'%' x13pm
                            ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x14pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x14pm)/3600.00 END * 100)) + N'%' x14pm
                            ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x15pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x15pm)/3600.00 END * 100)) + N'%' x15pm
                            ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x16pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x16pm)/3600.00 END * 100)) + N'%' x16pm
                            ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x17pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x17pm)/3600.00 END * 100)) + N'%' x17pm
                            ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x18pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x18pm)/3600.00 END * 100)) + N'%' x18pm
                        FROM dbo.fxfn_XmitTimeDisperse_get(1,@xStartDate,@xEndDate) f 
                            JOIN dbo.fxtb_Messages_Transmits_2 t2 WITH (NOLOCK) ON (t2.xMsgTransmitID = f.xMsgTransmitID) 
                            JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (t2.xMsgTransactID = t.xMsgTransactID) 
                            JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (t.xMessageID = m.xMessageID AND m.xUserID = @xUserID ) 
                            LEFT JOIN dbo.fxtb_Agents a WITH (NOLOCK) ON (t2.xAgentID = a.xAgentID) 
                        GROUP BY CONVERT(varchar,t2.xCompleteDate,101),t2.xAgentID,t2.xPortNo,a.xServerName 
                        ORDER BY xByDate,xAgentName,xPortNo";

                    // Binds rMyID as a 64-bit integer to the @xUserID in the join on messages.
                    dpc.Add(new FXC3.DL.DC.InputDataParameter("@xUserID", this.rMyID, System.Data.DbType.Int64));
                }
                else if (rReportFor == "DOMAIN")
                {
                    // Same columns, grouping and ordering as the USER query; only the message join
                    // differs, matching m.xDomainID to a single domain instead of a user.
                    sqlQ = @"SELECT CONVERT(varchar,t2.xCompleteDate,101) xByDate                    
                        ,CASE WHEN a.xServerName = N'' OR a.xServerName IS NULL THEN N'* agent does not exists' ELSE a.xServerName END xAgentName
                        ,t2.xPortNo
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x6am)/3600.00 > 1 THEN 1 ELSE SUM(f.x6am)/3600.00 END * 100)) + N'%' x6am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x7am)/3600.00 > 1 THEN 1 ELSE SUM(f.x7am)/3600.00 END * 100)) + N'%' x7am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x8am)/3600.00 > 1 THEN 1 ELSE SUM(f.x8am)/3600.00 END * 100)) + N'%' x8am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x9am)/3600.00 > 1 THEN 1 ELSE SUM(f.x9am)/3600.00 END * 100)) + N'%' x9am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x10am)/3600.00 > 1 THEN 1 ELSE SUM(f.x10am)/3600.000 END * 100)) + N'%' x10am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x11am)/3600.00 > 1 THEN 1 ELSE SUM(f.x11am)/3600.00 END * 100)) + N'%' x11am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x12pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x12pm)/3600.00 END * 100)) + N'%' x12pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x13pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x13pm)/3600.00 END * 100)) + N'%' x13pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x14pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x14pm)/3600.00 END * 100)) + N'%' x14pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x15pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x15pm)/3600.00 END * 100)) + N'%' x15pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x16pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x16pm)/3600.00 END * 100)) + N'%' x16pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x17pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x17pm)/3600.00 END * 100)) + N'%' x17pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x18pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x18pm)/3600.00 END * 100)) + N'%' x18pm
                    FROM dbo.fxfn_XmitTimeDisperse_get(1,@xStartDate,@xEndDate) f 
                        JOIN dbo.fxtb_Messages_Transmits_2 t2 WITH (NOLOCK) ON (t2.xMsgTransmitID = f.xMsgTransmitID) 
                        JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (t2.xMsgTransactID = t.xMsgTransactID) 
                        JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (t.xMessageID = m.xMessageID AND m.xDomainID = @xDomainID ) 
                        LEFT JOIN dbo.fxtb_Agents a WITH (NOLOCK) ON (t2.xAgentID = a.xAgentID) 
                    GROUP BY CONVERT(varchar,t2.xCompleteDate,101),t2.xAgentID,t2.xPortNo,a.xServerName 
                    ORDER BY xByDate,xAgentName,xPortNo";

                    // Binds rMyID as a 64-bit integer to @xDomainID, the single domain the DOMAIN
                    // query filters on.
                    dpc.Add(new FXC3.DL.DC.InputDataParameter("@xDomainID", this.rMyID, System.Data.DbType.Int64));
                }
                else if (rReportFor == "DOMAIN & CHILD")
                {
                    // Same shape as the DOMAIN query, but a message qualifies when its domain
                    // appears as xJntChildDomainID under parent @xDomainID in fxtb_Domains_Joints.
                    // Whether the parent's own messages count depends on whether that table lists
                    // the parent as its own child. Because the filter uses IN, a domain listed
                    // twice does not double the sums.
                    sqlQ = @"SELECT CONVERT(varchar,t2.xCompleteDate,101) xByDate                    
                        ,CASE WHEN a.xServerName = N'' OR a.xServerName IS NULL THEN N'* agent does not exists' ELSE a.xServerName END xAgentName
                        ,t2.xPortNo
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x6am)/3600.00 > 1 THEN 1 ELSE SUM(f.x6am)/3600.00 END * 100)) + N'%' x6am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x7am)/3600.00 > 1 THEN 1 ELSE SUM(f.x7am)/3600.00 END * 100)) + N'%' x7am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x8am)/3600.00 > 1 THEN 1 ELSE SUM(f.x8am)/3600.00 END * 100)) + N'%' x8am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x9am)/3600.00 > 1 THEN 1 ELSE SUM(f.x9am)/3600.00 END * 100)) + N'%' x9am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x10am)/3600.00 > 1 THEN 1 ELSE SUM(f.x10am)/3600.000 END * 100)) + N'%' x10am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x11am)/3600.00 > 1 THEN 1 ELSE SUM(f.x11am)/3600.00 END * 100)) + N'%' x11am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x12pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x12pm)/3600.00 END * 100)) + N'%' x12pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x13pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x13pm)/3600.00 END * 100)) + N'%' x13pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x14pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x14pm)/3600.00 END * 100)) + N'%' x14pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x15pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x15pm)/3600.00 END * 100)) + N'%' x15pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x16pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x16pm)/3600.00 END * 100)) + N'%' x16pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x17pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x17pm)/3600.00 END * 100)) + N'%' x17pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x18pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x18pm)/3600.00 END * 100)) + N'%' x18pm
                    FROM dbo.fxfn_XmitTimeDisperse_get(1,@xStartDate,@xEndDate) f 
                        JOIN dbo.fxtb_Messages_Transmits_2 t2 WITH (NOLOCK) ON (t2.xMsgTransmitID = f.xMsgTransmitID) 
                        JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (t2.xMsgTransactID = t.xMsgTransactID) 
                        JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (t.xMessageID = m.xMessageID AND m.xDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntParentDomainID = @xDomainID) ) 
                        LEFT JOIN dbo.fxtb_Agents a WITH (NOLOCK) ON (t2.xAgentID = a.xAgentID) 
                    GROUP BY CONVERT(varchar,t2.xCompleteDate,101),t2.xAgentID,t2.xPortNo,a.xServerName 
                    ORDER BY xByDate,xAgentName,xPortNo";

                    // Uses the same parameter name as the DOMAIN branch, but here it is the parent
                    // looked up in fxtb_Domains_Joints.
                    dpc.Add(new FXC3.DL.DC.InputDataParameter("@xDomainID", this.rMyID, System.Data.DbType.Int64));
                }
                else
                {
                    // Used for any other keyword, with no user or domain filter and no ID
                    // parameter. Both joins are LEFT joins, so function rows with no matching
                    // transmit are kept. Their t2 columns come back NULL, so they fall into a
                    // group whose date and port are NULL, with the placeholder agent name.
                    sqlQ = @"SELECT CONVERT(varchar,t2.xCompleteDate,101) xByDate                    
                        ,CASE WHEN a.xServerName = N'' OR a.xServerName IS NULL THEN N'* agent does not exists' ELSE a.xServerName END xAgentName
                        ,t2.xPortNo
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x6am)/3600.00 > 1 THEN 1 ELSE SUM(f.x6am)/3600.00 END * 100)) + N'%' x6am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x7am)/3600.00 > 1 THEN 1 ELSE SUM(f.x7am)/3600.00 END * 100)) + N'%' x7am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x8am)/3600.00 > 1 THEN 1 ELSE SUM(f.x8am)/3600.00 END * 100)) + N'%' x8am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x9am)/3600.00 > 1 THEN 1 ELSE SUM(f.x9am)/3600.00 END * 100)) + N'%' x9am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x10am)/3600.00 > 1 THEN 1 ELSE SUM(f.x10am)/3600.000 END * 100)) + N'%' x10am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x11am)/3600.00 > 1 THEN 1 ELSE SUM(f.x11am)/3600.00 END * 100)) + N'%' x11am
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x12pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x12pm)/3600.00 END * 100)) + N'%' x12pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x13pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x13pm)/3600.00 END * 100)) + N'%' x13pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x14pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x14pm)/3600.00 END * 100)) + N'%' x14pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x15pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x15pm)/3600.00 END * 100)) + N'%' x15pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x16pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x16pm)/3600.00 END * 100)) + N'%' x16pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x17pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x17pm)/3600.00 END * 100)) + N'%' x17pm
                        ,CONVERT(varchar,CONVERT(numeric(9,1),CASE WHEN SUM(f.x18pm)/3600.00 > 1 THEN 1 ELSE SUM(f.x18pm)/3600.00 END * 100)) + N'%' x18pm
                    FROM dbo.fxfn_XmitTimeDisperse_get(1,@xStartDate,@xEndDate) f 
                        LEFT JOIN dbo.fxtb_Messages_Transmits_2 t2 WITH (NOLOCK) ON (t2.xMsgTransmitID = f.xMsgTransmitID) 
                        LEFT JOIN dbo.fxtb_Agents a WITH (NOLOCK) ON (t2.xAgentID = a.xAgentID)
                    GROUP BY CONVERT(varchar,t2.xCompleteDate,101),t2.xAgentID,t2.xPortNo,a.xServerName 
                    ORDER BY xByDate,xAgentName,xPortNo";
                }

                // Runs the chosen text with the collected parameters and makes the returned rows
                // the report's data; this line is reached only if every earlier step succeeded.
                this.DataSource = FXC3.DL.DC.DbUtil.ExecuteQuery(sqlQ, dpc, new FXC3.DL.DC.DbConnectionString(true));
            }
            catch (Exception)
            {

            }
        }
    }
}
