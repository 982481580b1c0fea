/*
 * Renders a message's barcodes as an HTML table inside pnlBarcode. The host sets MsgID, Width and
 * BarCodeList before this control's Load event. Page_Load then sizes the panel and calls
 * GetBarcodeValue, which builds one header row and one row per barcode. A non-empty MsgID is what
 * triggers drawing; when it is empty, nothing is drawn. These values live in plain fields, not
 * view state, so they must be set again on every request that should show the table.
 */
namespace WelsaRix.Web.Common.UserControl
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using FXC3.Entity.Msg;

    /// <summary>
    /// Defines the <see cref="BarcodeDisplay" />
    /// </summary>
    public class BarcodeDisplay : System.Web.UI.UserControl
    {
        /// <summary>
        /// Barcodes to list. GetBarcodeValue reads them once per Load, in list order.
        /// </summary>
        private System.Collections.Generic.List<FXC3.Entity.Msg.BarCode> _barcodes;
        private string _msgID = string.Empty;
        /// <summary>
        /// Panel width as text for Unit.Parse, such as "80%" or "300px".
        /// </summary>
        private string _width = string.Empty;
        private long _userID = 0;
        private string _IP = string.Empty;

        /// <summary>
        /// Defines the pnlBarcode
        /// </summary>
        protected Panel pnlBarcode;

        #region Control Settings

        /// <summary>
        /// Gets MsgID.
        /// </summary>
        public string MsgID
        {
            get { return _msgID; }
            set { _msgID = value; }
        }

        /// <summary>
        /// Gets Width.
        /// </summary>
        public string Width
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>
        /// Gets User ID for logging in Audit Trail.
        /// </summary>
        public long UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        /// <summary>
        /// Gets IPAddress for logging in Audit Trail.
        /// </summary>
        public string IPAddress
        {
            get { return _IP; }
            set { _IP = value; }
        }

        /// <summary>
        /// Gets the BarcodeList.
        /// </summary>
        public List<FXC3.Entity.Msg.BarCode> BarCodeList
        {
            get { return _barcodes; }
            set { _barcodes = value; }
        }

        #endregion
        /// <summary>
        /// The Page_Load
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The message ID only decides whether to render. The rows come from BarCodeList, not
            // from a lookup by this ID.
            if (!string.IsNullOrEmpty(_msgID))
            {
                // Width must already be set in a form Unit.Parse accepts, because it is parsed
                // here on every load that renders.
                pnlBarcode.Width = Unit.Parse(_width);
                GetBarcodeValue(_msgID);
            }
        }

        /// <summary>
        /// The GetBarcodeValue
        /// </summary>
        /// <param name="id">The id<see cref="string"/></param>
        private void GetBarcodeValue(string id)
        {
            // Row numbers shown to the user start at 1, so three barcodes are numbered 1, 2 and 3.
            int intCounter = 1;

            List<BarCode> barList = this.BarCodeList;

            // An empty list adds nothing to the panel, not even the header row.
            if (barList.Count > 0)
            {
                Table myTable = new Table();
                // For a freshly created Table the type-name test holds, so the ID "tbl" is given
                // only when the panel has no control with that ID yet. Otherwise the table gets
                // its ID automatically.
                if (myTable.GetType().ToString().Equals("System.Web.UI.WebControls.Table") &&
                    pnlBarcode.FindControl("tbl") == null)
                {
                    myTable.ID = "tbl";
                }
                myTable.CellPadding = 0;
                myTable.CellSpacing = 0;
                myTable.CssClass = "label";
                myTable.GridLines = GridLines.Both;
                myTable.Style[HtmlTextWriterStyle.Width] = "100%";

                TableRow hrow = new TableRow();
                TableCell hcell1 = new TableCell();
                TableCell hcell2 = new TableCell();
                TableCell hcell3 = new TableCell();
                TableCell hcell4 = new TableCell();
                Label lblCounter = new Label();
                lblCounter.ID = "lblCount";
                // Header texts and tooltips come from this control's local resources, trimmed of
                // surrounding spaces.
                lblCounter.Text = this.GetLocalResourceObject("lblCountText").ToString().Trim();
                lblCounter.ToolTip = this.GetLocalResourceObject("lblCountTooltip").ToString().Trim();
                hcell1.BackColor = System.Drawing.Color.Gray;
                hcell1.Controls.Add(lblCounter);

                Label lblValue = new Label();
                lblValue.ID = "lblValue";
                lblValue.Text = this.GetLocalResourceObject("lblValueText").ToString().Trim();
                lblValue.ToolTip = this.GetLocalResourceObject("lblValueTooltip").ToString().Trim();
                hcell2.BackColor = System.Drawing.Color.Gray;
                hcell2.Controls.Add(lblValue);

                Label lblType = new Label();
                lblType.ID = "lblType";
                lblType.Text = this.GetLocalResourceObject("lblTypeText").ToString().Trim();
                lblType.ToolTip = this.GetLocalResourceObject("lblTypeTooltip").ToString().Trim();
                hcell3.BackColor = System.Drawing.Color.Gray;
                hcell3.Controls.Add(lblType);

                Label lblPage = new Label();
                lblPage.ID = "lblPage";
                lblPage.Text = this.GetLocalResourceObject("lblPageText").ToString().Trim();
                lblPage.ToolTip = this.GetLocalResourceObject("lblPageTooltip").ToString().Trim();
                hcell4.BackColor = System.Drawing.Color.Gray;
                hcell4.Controls.Add(lblPage);

                // Cells are added in the order 1, 2, 4, 3, so the columns read counter, value,
                // page, type rather than the order the cells were built in.
                hrow.Cells.Add(hcell1);
                hrow.Cells.Add(hcell2);
                hrow.Cells.Add(hcell4);
                hrow.Cells.Add(hcell3);
                myTable.Controls.Add(hrow);

                foreach (BarCode objBar in barList)
                {
                    TableRow row = new TableRow();
                    TableCell cell1 = new TableCell();
                    TableCell cell2 = new TableCell();
                    TableCell cell3 = new TableCell();
                    TableCell cell4 = new TableCell();
                    Label lblpage = new Label();
                    lblpage.Text = objBar.AppearInPage.ToString();
                    Label lblvalue = new Label();
                    // Value and type are HTML-encoded because the Label writes its text into the
                    // markup as is. The page number is written in its ToString form.
                    lblvalue.Text = HttpUtility.HtmlEncode(objBar.BarCodeValue);
                    Label lbltype = new Label();
                    lbltype.Text = HttpUtility.HtmlEncode(objBar.BarCodeType);
                    Label lblcount = new Label();
                    lblcount.Text = intCounter.ToString();
                    cell1.Controls.Add(lblcount);
                    cell4.Controls.Add(lblpage);
                    cell2.Controls.Add(lblvalue);
                    cell3.Controls.Add(lbltype);
                    row.Cells.Add(cell1);
                    row.Cells.Add(cell2);
                    // Same 1, 2, 4, 3 order as the header, so each value sits under its own
                    // heading.
                    row.Cells.Add(cell4);
                    row.Cells.Add(cell3);
                    myTable.Controls.Add(row);
                    intCounter++;
                }

                // The table is attached to the panel only after every row exists.
                pnlBarcode.Controls.Add(myTable);
            }
        }
    } // end class
} // end namespace
