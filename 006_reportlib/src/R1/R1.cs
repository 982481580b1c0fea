/*
 * Draws one chart of faxes and pages sent per calendar day over a date range. Callers set the
 * range, a scope string and an id through write-only properties, and must do so before rendering,
 * because the values are only read when the chart raises NeedDataSource. The handler for that
 * event picks one of four SQL queries by scope, binds the dates and id as parameters, and hands
 * the result table to the chart. The chart's two series plot the columns xTotalFaxSent and
 * xTotalPageSent, and its X axis is labelled from xDate.
 */
namespace report_lib.R1 {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using Telerik.Reporting;
    using Telerik.Reporting.Drawing;

    /// <summary>
    /// Summary description for R1.
    /// </summary>
    public class R1 : Telerik.Reporting.Report {
        private Telerik.Reporting.PageHeaderSection pageHeader;
        private Telerik.Reporting.DetailSection detail;
        private Telerik.Reporting.PageFooterSection pageFooter;
        private Telerik.Reporting.Chart chart1;

        /// <summary>
        /// InitializeComponent must run first, because it builds chart1 and subscribes
        /// chart1_NeedDataSource, which is the only place the data is loaded.
        /// </summary>
        public R1() {
            //
            // Required for telerik Reporting designer support
            //
            InitializeComponent();

            // The report itself binds no data; only the chart fetches rows, through its own event.
            this.DataSource = null;
            this.Culture = System.Globalization.CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Both ends default to the moment of construction, so if neither setter is called the
        /// query window is close to empty.
        /// </summary>
        System.DateTime sdate = System.DateTime.Now;
        System.DateTime edate = System.DateTime.Now;

        string rValue = String.Empty;

        long rMyID = -1;
        /// <summary>
        /// Compared case-sensitively against "USER", "DOMAIN" and "DOMAIN &amp; CHILD"; any other
        /// value, including this empty default, selects the query with no user or domain filter.
        /// </summary>
        string rReportFor = String.Empty;

        public DateTime startDate {
            set { sdate = value; }
        }
        public DateTime endDate {
            set { edate = value; }
        }
        public string reportValue {
            set { rValue = value; }
        }
        public long iMyID {
            set { rMyID = value; }
        }
        public string iReportFor {
            set { rReportFor = value; }
        }
        /// <summary>
        /// The sender is the processing-time chart for this render, not the chart1 definition, so
        /// the result is assigned to it. If sender is not a Processing.Chart, the as cast gives
        /// null and the assignment throws NullReferenceException.
        /// </summary>
        private void chart1_NeedDataSource(object sender, EventArgs e) {
            String szSQL = "";
            try
            {
                FXC3.DL.DC.DataParameterCollection daParams = new FXC3.DL.DC.DataParameterCollection();
                daParams.Add(new FXC3.DL.DC.InputDataParameter("@xStartDate", sdate, DbType.DateTime));
                // The queries test xCrDate < DATEADD(SECOND,1,@xEndDate), so an end time of
                // 23:59:59 takes in creations up to, but not including, the following midnight.
                daParams.Add(new FXC3.DL.DC.InputDataParameter("@xEndDate", edate, DbType.DateTime));

                if (rReportFor == "USER") {
                    // The calendar function gives the day rows, and the LEFT JOIN plus ISNULL
                    // turns days without messages into zeros. The inner query keeps type-1
                    // messages with transmits of address type 2 or 11, and sums pages from both
                    // transmit tables per message and per yyyy-mm-dd day. For example, two
                    // messages on one day with 3 pages each give xTotalFaxSent 2 and
                    // xTotalPageSent 6. The day is then cast to float plus 2, shifting SQL
                    // Server's day count from 1900-01-01 onto the 1899-12-30 base used for the
                    // ShortDate axis format.
                    szSQL = @"SELECT CONVERT(float,c.xDate) + 2 xDate,ISNULL(v.xTotalFaxSent,0) xTotalFaxSent,ISNULL(v.xTotalPageSent,0) xTotalPageSent
                        FROM dbo.fxfn_Calendar_get(@xStartDate,@xEndDate) c 
                            LEFT JOIN (
                                SELECT CONVERT(datetime,a.xDate) xDate, ISNULL(COUNT(a.xMessageID),0) xTotalFaxSent, SUM(a.xPageCountSent) xTotalPageSent FROM (
                                    SELECT m.xMessageID,CONVERT(varchar,m.xCrDate,023) xDate,ISNULL(SUM(t2.xPageCountSent),0) + ISNULL(SUM(t11.xPageCountSent),0) xPageCountSent 
                                    FROM dbo.fxtb_Messages m WITH (NOLOCK) 
                                        ,dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
                                            LEFT JOIN dbo.fxtb_Messages_Transmits_2 t2 WITH (NOLOCK) ON (a.xMsgTransmitID = t2.xMsgTransmitID) 
					                        LEFT JOIN dbo.fxtb_Messages_Transmits_11 t11 WITH (NOLOCK) ON (a.xMsgTransmitID = t11.xMsgTransmitID) 
                                    WHERE m.xMsgTypeID = 1 
                                        AND m.xCrDate >= @xStartDate AND m.xCrDate < DATEADD(SECOND,1,@xEndDate) 
                                        AND m.xMessageID = a.xMessageID 
                                        AND a.xBaseAddrTypeID IN (2,11) 
                                        AND m.xUserID = @xUserID 
                                    GROUP BY m.xMessageID,CONVERT(varchar,m.xCrDate,023)) a 
                                GROUP BY a.xDate ) v ON (v.xDate = c.xDate) ";
                    // Added after the SQL text is chosen; only this query refers to @xUserID.
                    daParams.Add(new FXC3.DL.DC.InputDataParameter("@xUserID", rMyID, DbType.Int64));
                } else if (rReportFor == "DOMAIN") {
                    // Same query as the USER branch, but filtered on the message's domain instead
                    // of its user.
                    szSQL = @"SELECT CONVERT(float,c.xDate) + 2 xDate,ISNULL(v.xTotalFaxSent,0) xTotalFaxSent,ISNULL(v.xTotalPageSent,0) xTotalPageSent
                        FROM dbo.fxfn_Calendar_get(@xStartDate,@xEndDate) c 
                            LEFT JOIN (
                                SELECT CONVERT(datetime,a.xDate) xDate, ISNULL(COUNT(a.xMessageID),0) xTotalFaxSent, SUM(a.xPageCountSent) xTotalPageSent FROM (
                                    SELECT m.xMessageID,CONVERT(varchar,m.xCrDate,023) xDate,ISNULL(SUM(t2.xPageCountSent),0) + ISNULL(SUM(t11.xPageCountSent),0) xPageCountSent 
                                    FROM dbo.fxtb_Messages m WITH (NOLOCK) 
                                        ,dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
                                            LEFT JOIN dbo.fxtb_Messages_Transmits_2 t2 WITH (NOLOCK) ON (a.xMsgTransmitID = t2.xMsgTransmitID) 
					                        LEFT JOIN dbo.fxtb_Messages_Transmits_11 t11 WITH (NOLOCK) ON (a.xMsgTransmitID = t11.xMsgTransmitID) 
                                    WHERE m.xMsgTypeID = 1 
                                        AND m.xCrDate >= @xStartDate AND m.xCrDate < DATEADD(SECOND,1,@xEndDate) 
                                        AND m.xMessageID = a.xMessageID 
                                        AND a.xBaseAddrTypeID IN (2,11) 
                                        AND m.xDomainID = @xDomainID 
                                    GROUP BY m.xMessageID,CONVERT(varchar,m.xCrDate,023)) a 
                                GROUP BY a.xDate ) v ON (v.xDate = c.xDate) ";
                    daParams.Add(new FXC3.DL.DC.InputDataParameter("@xDomainID", rMyID, DbType.Int64));
                } else if (rReportFor == "DOMAIN & CHILD") {
                    // Counts only domains listed as children of @xDomainID in the joints table.
                    // The parent's own messages count only if the parent also appears as its own
                    // child there.
                    szSQL = @"SELECT CONVERT(float,c.xDate) + 2 xDate,ISNULL(v.xTotalFaxSent,0) xTotalFaxSent,ISNULL(v.xTotalPageSent,0) xTotalPageSent
                        FROM dbo.fxfn_Calendar_get(@xStartDate,@xEndDate) c 
                            LEFT JOIN (
                                SELECT CONVERT(datetime,a.xDate) xDate, ISNULL(COUNT(a.xMessageID),0) xTotalFaxSent, SUM(a.xPageCountSent) xTotalPageSent FROM (
                                    SELECT m.xMessageID,CONVERT(varchar,m.xCrDate,023) xDate,ISNULL(SUM(t2.xPageCountSent),0) + ISNULL(SUM(t11.xPageCountSent),0) xPageCountSent 
                                    FROM dbo.fxtb_Messages m WITH (NOLOCK) 
                                        ,dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
                                            LEFT JOIN dbo.fxtb_Messages_Transmits_2 t2 WITH (NOLOCK) ON (a.xMsgTransmitID = t2.xMsgTransmitID) 
					                        LEFT JOIN dbo.fxtb_Messages_Transmits_11 t11 WITH (NOLOCK) ON (a.xMsgTransmitID = t11.xMsgTransmitID) 
                                    WHERE m.xMsgTypeID = 1 
                                        AND m.xCrDate >= @xStartDate AND m.xCrDate < DATEADD(SECOND,1,@xEndDate) 
                                        AND m.xMessageID = a.xMessageID 
                                        AND a.xBaseAddrTypeID IN (2,11) 
                                        AND m.xDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntParentDomainID = @xDomainID)
                                    GROUP BY m.xMessageID,CONVERT(varchar,m.xCrDate,023)) a 
                                GROUP BY a.xDate ) v ON (v.xDate = c.xDate) ";
                    daParams.Add(new FXC3.DL.DC.InputDataParameter("@xDomainID", rMyID, DbType.Int64));
                } else
                {
                    // Fallback for any other scope: no id filter and no id parameter, so only the
                    // two date parameters are bound.
                    szSQL = @"SELECT CONVERT(float,c.xDate) + 2 xDate,ISNULL(v.xTotalFaxSent,0) xTotalFaxSent,ISNULL(v.xTotalPageSent,0) xTotalPageSent
                        FROM dbo.fxfn_Calendar_get(@xStartDate,@xEndDate) c 
                            LEFT JOIN (
                                SELECT CONVERT(datetime,a.xDate) xDate, ISNULL(COUNT(a.xMessageID),0) xTotalFaxSent, SUM(a.xPageCountSent) xTotalPageSent FROM (
                                    SELECT m.xMessageID,CONVERT(varchar,m.xCrDate,023) xDate,ISNULL(SUM(t2.xPageCountSent),0) + ISNULL(SUM(t11.xPageCountSent),0) xPageCountSent 
                                    FROM dbo.fxtb_Messages m WITH (NOLOCK) 
                                        ,dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
                                            LEFT JOIN dbo.fxtb_Messages_Transmits_2 t2 WITH (NOLOCK) ON (a.xMsgTransmitID = t2.xMsgTransmitID) 
					                        LEFT JOIN dbo.fxtb_Messages_Transmits_11 t11 WITH (NOLOCK) ON (a.xMsgTransmitID = t11.xMsgTransmitID) 
                                    WHERE m.xMsgTypeID = 1 
                                        AND m.xCrDate >= @xStartDate AND m.xCrDate < DATEADD(SECOND,1,@xEndDate) 
                                        AND m.xMessageID = a.xMessageID 
                                        AND a.xBaseAddrTypeID IN (2,11)  
                                    GROUP BY m.xMessageID,CONVERT(varchar,m.xCrDate,023)) a 
                                GROUP BY a.xDate ) v ON (v.xDate = c.xDate) ";
                }

                (sender as Telerik.Reporting.Processing.Chart).DataSource = FXC3.DL.DC.DbUtil.ExecuteQuery(szSQL, daParams, new FXC3.DL.DC.DbConnectionString(true));
            } catch (System.Exception) {
                // The bare throw keeps the original stack trace and lets the failure reach the
                // report engine.
                throw;
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Sets up a Letter portrait page with 1-inch margins and a detail section holding only the
        /// 6.49 by 7.9 inch chart. The X axis has autoscale off and its labels are rotated. The Y
        /// axis has a fixed maximum of 90 with steps of 10. The last chart line subscribes the data
        /// handler; without it the chart would get no data.
        /// </summary>
        private void InitializeComponent() {
            Telerik.Reporting.Charting.Styles.Corners corners2 = new Telerik.Reporting.Charting.Styles.Corners();
            Telerik.Reporting.Charting.Styles.ChartMarginsTitle chartMarginsTitle1 = new Telerik.Reporting.Charting.Styles.ChartMarginsTitle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(R1));
            Telerik.Reporting.Charting.Styles.ChartMargins chartMargins1 = new Telerik.Reporting.Charting.Styles.ChartMargins();
            Telerik.Reporting.Charting.Styles.ChartMargins chartMargins2 = new Telerik.Reporting.Charting.Styles.ChartMargins();
            Telerik.Reporting.Charting.ChartSeries chartSeries3 = new Telerik.Reporting.Charting.ChartSeries();
            Telerik.Reporting.Charting.ChartSeries chartSeries4 = new Telerik.Reporting.Charting.ChartSeries();
            this.pageHeader = new Telerik.Reporting.PageHeaderSection();
            this.detail = new Telerik.Reporting.DetailSection();
            this.chart1 = new Telerik.Reporting.Chart();
            this.pageFooter = new Telerik.Reporting.PageFooterSection();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // pageHeader
            // 
            this.pageHeader.Height = new Telerik.Reporting.Drawing.Unit(0.18958313763141632, Telerik.Reporting.Drawing.UnitType.Inch);
            this.pageHeader.Name = "pageHeader";
            this.pageHeader.Style.Font.Style = System.Drawing.FontStyle.Regular;
            // 
            // detail
            // 
            this.detail.Height = new Telerik.Reporting.Drawing.Unit(7.900000095367432, Telerik.Reporting.Drawing.UnitType.Inch);
            this.detail.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.chart1});
            this.detail.Name = "detail";
            this.detail.Style.Font.Style = System.Drawing.FontStyle.Regular;
            // 
            // chart1
            // 
            corners2.BottomLeft = Telerik.Reporting.Charting.Styles.CornerType.Round;
            corners2.BottomRight = Telerik.Reporting.Charting.Styles.CornerType.Round;
            corners2.RoundSize = 8;
            corners2.TopLeft = Telerik.Reporting.Charting.Styles.CornerType.Round;
            corners2.TopRight = Telerik.Reporting.Charting.Styles.CornerType.Round;
            this.chart1.Appearance.Corners = corners2;
            this.chart1.BitmapResolution = 96F;
            chartMarginsTitle1.Bottom = ((Telerik.Reporting.Charting.Styles.Unit)(resources.GetObject("chartMarginsTitle1.Bottom")));
            chartMarginsTitle1.Left = ((Telerik.Reporting.Charting.Styles.Unit)(resources.GetObject("chartMarginsTitle1.Left")));
            chartMarginsTitle1.Right = ((Telerik.Reporting.Charting.Styles.Unit)(resources.GetObject("chartMarginsTitle1.Right")));
            chartMarginsTitle1.Top = ((Telerik.Reporting.Charting.Styles.Unit)(resources.GetObject("chartMarginsTitle1.Top")));
            this.chart1.ChartTitle.Appearance.Dimensions.Margins = chartMarginsTitle1;
            this.chart1.ChartTitle.TextBlock.Appearance.TextProperties.Font = new System.Drawing.Font("Verdana", 16F);
            this.chart1.ChartTitle.TextBlock.Text = "Faxes & pages sent per day";
            this.chart1.ImageFormat = System.Drawing.Imaging.ImageFormat.Emf;
            this.chart1.Legend.Appearance.Border.Color = System.Drawing.Color.Transparent;
            chartMargins1.Right = ((Telerik.Reporting.Charting.Styles.Unit)(resources.GetObject("chartMargins1.Right")));
            chartMargins1.Top = ((Telerik.Reporting.Charting.Styles.Unit)(resources.GetObject("chartMargins1.Top")));
            this.chart1.Legend.Appearance.Dimensions.Margins = chartMargins1;
            this.chart1.Legend.Appearance.Position.AlignedPosition = Telerik.Reporting.Charting.Styles.AlignedPositions.Top;
            this.chart1.Name = "chart1";
            chartMargins2.Bottom = ((Telerik.Reporting.Charting.Styles.Unit)(resources.GetObject("chartMargins2.Bottom")));
            chartMargins2.Left = ((Telerik.Reporting.Charting.Styles.Unit)(resources.GetObject("chartMargins2.Left")));
            chartMargins2.Right = ((Telerik.Reporting.Charting.Styles.Unit)(resources.GetObject("chartMargins2.Right")));
            chartMargins2.Top = ((Telerik.Reporting.Charting.Styles.Unit)(resources.GetObject("chartMargins2.Top")));
            this.chart1.PlotArea.Appearance.Dimensions.Margins = chartMargins2;
            this.chart1.PlotArea.Appearance.SeriesPalette = "Light";
            this.chart1.PlotArea.EmptySeriesMessage.Appearance.Visible = true;
            this.chart1.PlotArea.EmptySeriesMessage.Visible = true;
            this.chart1.PlotArea.XAxis.Appearance.ValueFormat = Telerik.Reporting.Charting.Styles.ChartValueFormat.ShortDate;
            this.chart1.PlotArea.XAxis.AutoScale = false;
            this.chart1.PlotArea.XAxis.AxisLabel.Appearance.RotationAngle = 320f;
            this.chart1.PlotArea.XAxis.AxisLabel.TextBlock.Text = "Date";
            this.chart1.PlotArea.XAxis.DataLabelsColumn = "xDate";
            this.chart1.PlotArea.XAxis.IsZeroBased = false;
            this.chart1.PlotArea.XAxis.MinValue = 1D;
            this.chart1.PlotArea.XAxis.VisibleValues = Telerik.Reporting.Charting.Styles.ChartAxisVisibleValues.MinMax;
            this.chart1.PlotArea.YAxis.AxisLabel.Appearance.RotationAngle = 0f;
            this.chart1.PlotArea.YAxis.MaxValue = 90D;
            this.chart1.PlotArea.YAxis.Step = 10D;
            this.chart1.PlotArea.YAxis.VisibleValues = Telerik.Reporting.Charting.Styles.ChartAxisVisibleValues.MinMax;
            this.chart1.PlotArea.YAxis2.AxisLabel.Appearance.RotationAngle = 0f;
            this.chart1.PlotArea.YAxis2.VisibleValues = Telerik.Reporting.Charting.Styles.ChartAxisVisibleValues.MinMax;
            chartSeries3.Appearance.TextAppearance.TextProperties.Color = System.Drawing.Color.White;
            chartSeries3.DataYColumn = "xTotalFaxSent";
            chartSeries3.Name = "Total Fax Sent";
            chartSeries4.Appearance.TextAppearance.TextProperties.Color = System.Drawing.Color.White;
            chartSeries4.DataYColumn = "xTotalPageSent";
            chartSeries4.Name = "Total Page Sent";
            this.chart1.Series.AddRange(new Telerik.Reporting.Charting.ChartSeries[] {
            chartSeries3,
            chartSeries4});
            this.chart1.SeriesOrientation = Telerik.Reporting.Charting.ChartSeriesOrientation.Vertical;
            this.chart1.SeriesPalette = "Light";
            this.chart1.Size = new Telerik.Reporting.Drawing.SizeU(new Telerik.Reporting.Drawing.Unit(6.489583492279053, Telerik.Reporting.Drawing.UnitType.Inch), new Telerik.Reporting.Drawing.Unit(7.900000095367432, Telerik.Reporting.Drawing.UnitType.Inch));
            this.chart1.Style.Font.Style = System.Drawing.FontStyle.Regular;
            this.chart1.NeedDataSource += new System.EventHandler(this.chart1_NeedDataSource);
            // 
            // pageFooter
            // 
            this.pageFooter.Height = new Telerik.Reporting.Drawing.Unit(0.21041648089885712, Telerik.Reporting.Drawing.UnitType.Inch);
            this.pageFooter.Name = "pageFooter";
            this.pageFooter.Style.Font.Style = System.Drawing.FontStyle.Regular;
            // 
            // R1
            // 
            this.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.pageHeader,
            this.detail,
            this.pageFooter});
            this.PageSettings.Landscape = false;
            this.PageSettings.Margins.Bottom = new Telerik.Reporting.Drawing.Unit(1D, Telerik.Reporting.Drawing.UnitType.Inch);
            this.PageSettings.Margins.Left = new Telerik.Reporting.Drawing.Unit(1D, Telerik.Reporting.Drawing.UnitType.Inch);
            this.PageSettings.Margins.Right = new Telerik.Reporting.Drawing.Unit(1D, Telerik.Reporting.Drawing.UnitType.Inch);
            this.PageSettings.Margins.Top = new Telerik.Reporting.Drawing.Unit(1D, Telerik.Reporting.Drawing.UnitType.Inch);
            this.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Letter;
            this.Style.BackgroundColor = System.Drawing.Color.White;
            this.Style.Font.Style = System.Drawing.FontStyle.Regular;
            this.Width = new Telerik.Reporting.Drawing.Unit(6.489583492279053, Telerik.Reporting.Drawing.UnitType.Inch);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion
    }
}
