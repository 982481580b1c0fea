using System;
using System.Collections.Generic;
using System.Data;
using Telerik.Reporting;
using Telerik.Reporting.Drawing;

namespace report_lib
{
    /// <summary>
    /// The layout the tabular reports share (the report classes the report sites create besides R1, R2
    /// and the outbound port report): a title with the date range (the ReportParameters myStartDate
    /// and myEndDate the site sets), a row of column titles, a row per record and an optional group
    /// per value of the first column; and the members the sites set (startDate and endDate, or
    /// iStartDate and iEndDate, iMyID, iReportFor — USER, DOMAIN, DOMAIN &amp; CHILD or anything else for all).
    /// </summary>
    public abstract class TableReport : Telerik.Reporting.Report
    {
        protected DateTime sdate = DateTime.Now;
        protected DateTime edate = DateTime.Now;
        protected long rMyID = -1;
        protected string rReportFor = string.Empty;

        public DateTime startDate { set { sdate = value; } }
        public DateTime endDate { set { edate = value; } }
        public DateTime iStartDate { set { sdate = value; } }
        public DateTime iEndDate { set { edate = value; } }
        public long iMyID { set { rMyID = value; } }
        public string iReportFor { set { rReportFor = value; } }

        /// <summary>columns: pairs of field name and title.</summary>
        protected TableReport(string title, bool groupOnFirstColumn, params string[] columns)
        {
            var header = new ReportHeaderSection { Name = "reportHeaderSection1", Height = new Unit(0.6, UnitType.Inch) };
            header.Items.AddRange(new ReportItemBase[]
            {
                Box("textBox1", title, 0, 4), Box("textBox2", "From", 4, 0.6), Box("textBox3", "=Parameters.myStartDate.Value", 4.6, 1.6),
                Box("textBox4", "=Parameters.myEndDate.Value", 6.2, 1.6)
            });
            var titles = new PageHeaderSection { Name = "pageHeader", Height = new Unit(0.3, UnitType.Inch) };
            var detail = new DetailSection { Name = "detail", Height = new Unit(0.25, UnitType.Inch) };
            double width = 7.0 / (columns.Length / 2);
            for (int i = 0; i < columns.Length; i += 2)
            {
                titles.Items.Add(Box("title" + i / 2, columns[i + 1], i / 2 * width, width));
                detail.Items.Add(Box("field" + i / 2, groupOnFirstColumn && i == 0 ? string.Empty : "=Fields." + columns[i], i / 2 * width, width));
            }
            if (groupOnFirstColumn)
            {
                var group = new Group { Name = "group1", GroupHeader = new GroupHeaderSection { Name = "groupHeaderSection1", Height = new Unit(0.25, UnitType.Inch) } };
                group.GroupHeader.Items.Add(Box("groupValue", "=Fields." + columns[0], 0, 7));
                group.Grouping.Add("=Fields." + columns[0]);
                Groups.Add(group);
            }
            var footer = new PageFooterSection { Name = "pageFooter", Height = new Unit(0.25, UnitType.Inch) };
            footer.Items.Add(Box("pageInfoTextBox", "=PageNumber", 6, 1));
            Items.AddRange(new ReportItemBase[] { header, titles, detail, footer });
            ReportParameters.AddRange(new[] { new ReportParameter("myStartDate", ReportParameterType.String, null), new ReportParameter("myEndDate", ReportParameterType.String, null) });
            Width = new Unit(7, UnitType.Inch);
            Culture = System.Globalization.CultureInfo.CurrentCulture;
        }

        /// <summary>The columns given, then the hours from..to of the day ("x6am" ... "x18pm", titled 6am ... 6pm).</summary>
        protected static string[] WithHours(int from, int to, params string[] columns)
        {
            var all = new List<string>(columns);
            for (int h = from; h <= to; h++)
                all.AddRange(new[] { "x" + h + (h < 12 ? "am" : "pm"), (h % 12 == 0 ? 12 : h % 12) + (h < 12 ? "am" : "pm") });
            return all.ToArray();
        }

        /// <summary>The share of each hour from..to (the seconds of dbo.fxfn_XmitTimeDisperse_get, alias f, of a
        /// group of rows over 3600, at most 100%) as text such as "50.0%", in the columns WithHours names.</summary>
        protected static string HourShares(int from, int to)
        {
            var columns = new List<string>();
            for (int h = from; h <= to; h++)
            {
                string name = "x" + h + (h < 12 ? "am" : "pm");
                columns.Add("to_char(least(COALESCE(SUM(f." + name + "), 0) / 3600.0, 1) * 100, 'FM990.0') || '%' AS " + name);
            }
            return string.Join(", ", columns);
        }

        /// <summary>A text box of one row (0.25 inch high) at the left given, in inches.</summary>
        internal static TextBox Box(string name, string value, double left, double width)
        {
            return new TextBox
            {
                Name = name, Value = value, Location = new PointU(new Unit(left, UnitType.Inch), new Unit(0, UnitType.Inch)),
                Size = new SizeU(new Unit(width, UnitType.Inch), new Unit(0.25, UnitType.Inch))
            };
        }

        /// <summary>The condition on the messages (alias m) of the scope the report is for, and its parameter.</summary>
        protected string Scope(FXC3.DL.DC.DataParameterCollection parameters)
        {
            parameters.Add(new FXC3.DL.DC.InputDataParameter("@xMyID", rMyID, DbType.Int64));
            return ScopeSql(rReportFor);
        }

        /// <summary>The condition on the messages (alias m) of a scope (USER, DOMAIN, DOMAIN &amp; CHILD, else all) of @xMyID.</summary>
        internal static string ScopeSql(string reportFor)
        {
            switch (reportFor)
            {
                case "USER": return "m.xUserID = @xMyID";
                case "DOMAIN": return "m.xDomainID = @xMyID";
                case "DOMAIN & CHILD": return "m.xDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WHERE xJntParentDomainID = @xMyID)";
                default: return "@xMyID = @xMyID";
            }
        }

        /// <summary>The faxes and pages sent (xFaxSent, xPageSent) and received (xFaxReceived, xPageReceived) of a group
        /// of rows of the messages m and their fax transmissions t2.</summary>
        protected const string SentReceivedCounts =
            @"COUNT(DISTINCT m.xMessageID) FILTER (WHERE m.xMsgTypeID = 1) AS xFaxSent, COALESCE(SUM(t2.xPageCountSent) FILTER (WHERE m.xMsgTypeID = 1), 0) AS xPageSent,
              COUNT(DISTINCT m.xMessageID) FILTER (WHERE m.xMsgTypeID = 2) AS xFaxReceived, COALESCE(SUM(t2.xPageCountSent) FILTER (WHERE m.xMsgTypeID = 2), 0) AS xPageReceived";

        /// <summary>The share of each hour from..to that each port of each agent spent on faxes of a type (1 sent,
        /// 2 received), per day; of the report's scope, or of the whole system (unscoped).</summary>
        protected void LoadPortShares(int msgType, int from, int to, bool scoped)
        {
            var p = new FXC3.DL.DC.DataParameterCollection { new FXC3.DL.DC.InputDataParameter("@xMsgTypeID", msgType, DbType.Int32) };
            Load(@"SELECT to_char(t2.xCompleteDate, 'MM/DD/YYYY') AS xByDate, COALESCE(NULLIF(a.xServerName, ''), '* agent does not exists') AS xAgentName, t2.xPortNo,
                    " + HourShares(from, to) + @"
                FROM dbo.fxfn_XmitTimeDisperse_get(@xMsgTypeID, @xStartDate, @xEndDate) f JOIN dbo.fxtb_Messages_Transmits_2 t2 ON t2.xMsgTransmitID = f.xMsgTransmitID
                     " + (scoped ? @"JOIN dbo.fxtb_Messages_Transacts t ON t.xMsgTransactID = t2.xMsgTransactID JOIN dbo.fxtb_Messages m ON m.xMessageID = t.xMessageID
                     " : "") + @"LEFT JOIN dbo.fxtb_Agents a ON a.xAgentID = t2.xAgentID
                " + (scoped ? "WHERE " + Scope(p) : "") + @"
                GROUP BY 1, 2, 3 ORDER BY 1, 2, 3", p);
        }

        /// <summary>The faxes (xFaxes) and pages (xPages) of the messages of a type (1 sent, 2 received) in the range and
        /// the scope, per value of column (an expression over the messages m, their fax transmissions t2 and what join
        /// adds), which the report's rows name key; ordered by orderBy.</summary>
        protected void LoadFaxCounts(string key, string column, string join, int msgType, string orderBy)
        {
            var p = new FXC3.DL.DC.DataParameterCollection { new FXC3.DL.DC.InputDataParameter("@xMsgTypeID", msgType, DbType.Int32) };
            Load(@"SELECT " + column + " AS " + key + @", COUNT(DISTINCT m.xMessageID) AS xFaxes, COALESCE(SUM(t2.xPageCountSent), 0) AS xPages
                FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Messages_Transmits_All a ON a.xMessageID = m.xMessageID
                     JOIN dbo.fxtb_Messages_Transmits_2 t2 ON t2.xMsgTransmitID = a.xMsgTransmitID " + join + @"
                WHERE m.xMsgTypeID = @xMsgTypeID AND m.xCrDate >= @xStartDate AND m.xCrDate < @xEndDate AND " + Scope(p) + @"
                GROUP BY " + column + " ORDER BY " + orderBy, p);
        }

        /// <summary>Runs the query (its @xStartDate and @xEndDate the report's dates, the end inclusive to the
        /// second) and makes its rows the report's data; a failing query leaves the report empty.</summary>
        protected void Load(string sql, FXC3.DL.DC.DataParameterCollection parameters)
        {
            try
            {
                parameters.Add(new FXC3.DL.DC.InputDataParameter("@xStartDate", sdate, DbType.DateTime));
                parameters.Add(new FXC3.DL.DC.InputDataParameter("@xEndDate", edate.AddSeconds(1), DbType.DateTime));
                DataSource = FXC3.DL.DC.DbUtil.ExecuteQuery(sql, parameters, new FXC3.DL.DC.DbConnectionString(true));
            }
            catch (Exception)
            {
                DataSource = null;
            }
        }
    }
}
