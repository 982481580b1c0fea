/*
 * Draws a chart of received faxes and pages per day over a date range, set through write-only
 * properties before the report renders. The constructor builds the chart and its detail section in
 * code, and the chart's NeedDataSource handler runs one query, built from those stored values,
 * only when the chart is processed. Days with no traffic still get a row with zeros.
 */
namespace report_lib.R2
{
    using System;
    using System.Data;
    using Telerik.Reporting;
    using Telerik.Reporting.Drawing;

    /// <summary>
    /// R1's received twin: a chart of the faxes and pages received per day, in the report's scope
    /// (USER, DOMAIN, DOMAIN &amp; CHILD, else all). Like R1 it loads its data when the chart asks.
    /// </summary>
    public class R2 : Telerik.Reporting.Report
    {
        private Telerik.Reporting.DetailSection detail;
        private Telerik.Reporting.Chart chart1;

        /// <summary>
        /// Both dates default to the moment of construction, so an unset range covers almost
        /// nothing.
        /// </summary>
        DateTime sdate = DateTime.Now;
        DateTime edate = DateTime.Now;
        long rMyID = -1;
        string rReportFor = String.Empty;

        public DateTime startDate { set { sdate = value; } }
        public DateTime endDate { set { edate = value; } }
        public long iMyID { set { rMyID = value; } }
        public string iReportFor { set { rReportFor = value; } }

        public R2()
        {
            // The two series below plot against the columns named in the query's aliases, so
            // renaming an alias breaks that series.
            chart1 = new Telerik.Reporting.Chart { Name = "chart1", SeriesOrientation = Telerik.Reporting.Charting.ChartSeriesOrientation.Vertical, SeriesPalette = "Light" };
            chart1.ChartTitle.TextBlock.Text = "Faxes & pages received per day";
            chart1.ChartTitle.TextBlock.Appearance.TextProperties.Font = new System.Drawing.Font("Verdana", 16F);
            chart1.Legend.Appearance.Position.AlignedPosition = Telerik.Reporting.Charting.Styles.AlignedPositions.Top;
            chart1.PlotArea.EmptySeriesMessage.Visible = true;
            chart1.PlotArea.XAxis.AxisLabel.TextBlock.Text = "Date";
            chart1.PlotArea.XAxis.AxisLabel.Appearance.RotationAngle = 320f;
            // The x labels come from xDate, which the query returns as a day count rather than a
            // date.
            chart1.PlotArea.XAxis.DataLabelsColumn = "xDate";
            chart1.Series.AddRange(new[]
            {
                new Telerik.Reporting.Charting.ChartSeries { Name = "Total Fax Received", DataYColumn = "xTotalFaxReceived" },
                new Telerik.Reporting.Charting.ChartSeries { Name = "Total Page Received", DataYColumn = "xTotalPageReceived" }
            });
            chart1.Size = new SizeU(new Unit(6.49, UnitType.Inch), new Unit(7.9, UnitType.Inch));
            chart1.NeedDataSource += chart1_NeedDataSource;
            // The detail section is as tall as the chart, so the single chart fills it.
            detail = new Telerik.Reporting.DetailSection { Name = "detail", Height = new Unit(7.9, UnitType.Inch) };
            detail.Items.Add(chart1);
            Items.Add(detail);
            Width = new Unit(6.49, UnitType.Inch);
            // The report itself has no data; only the chart loads rows, in its own handler.
            DataSource = null;
            Culture = System.Globalization.CultureInfo.CurrentCulture;
        }

        /// <summary>One row per calendar day of the range (its date as R1 gives it, an OLE Automation date)
        /// with the received faxes and their pages.</summary>
        private void chart1_NeedDataSource(object sender, EventArgs e)
        {
            try
            {
                // The end bound is moved one second later because the query keeps only times
                // strictly before it, so a message stamped exactly at edate is still counted.
                var p = new FXC3.DL.DC.DataParameterCollection
                {
                    new FXC3.DL.DC.InputDataParameter("@xStartDate", sdate, DbType.DateTime),
                    new FXC3.DL.DC.InputDataParameter("@xEndDate", edate.AddSeconds(1), DbType.DateTime),
                    new FXC3.DL.DC.InputDataParameter("@xMyID", rMyID, DbType.Int64)
                };
                (sender as Telerik.Reporting.Processing.Chart).DataSource = FXC3.DL.DC.DbUtil.ExecuteQuery(
                    @"SELECT EXTRACT(EPOCH FROM c.xDate - timestamp '1899-12-30') / 86400 AS xDate, COUNT(v.xMessageID) AS xTotalFaxReceived, COALESCE(SUM(v.xPages), 0) AS xTotalPageReceived
                      FROM dbo.fxfn_Calendar_get(@xStartDate, @xEndDate) c
                      LEFT JOIN (SELECT m.xMessageID, date_trunc('day', m.xCrDate) AS xDay, SUM(t2.xPageCountSent) AS xPages
                                 FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Messages_Transmits_All a ON a.xMessageID = m.xMessageID
                                      JOIN dbo.fxtb_Messages_Transmits_2 t2 ON t2.xMsgTransmitID = a.xMsgTransmitID
                                 WHERE m.xMsgTypeID = 2 AND m.xCrDate >= @xStartDate AND m.xCrDate < @xEndDate AND " + TableReport.ScopeSql(rReportFor) + @"
                                 GROUP BY m.xMessageID, date_trunc('day', m.xCrDate)) v ON v.xDay = c.xDate
                      GROUP BY c.xDate ORDER BY c.xDate", p, new FXC3.DL.DC.DbConnectionString(true));
            }
            catch (Exception)
            {
                // throw without an argument keeps the original stack trace, so the report engine
                // sees the query error as raised.
                throw;
            }
        }
    }
}
