/*
 * Builds a table of tracking-key inputs inside the pnlTrack panel, one row per record that the
 * retrieval provider returns for SearchID, and later reads the entered values back into those
 * records. Every setting lives in ViewState, so it survives postbacks. CreateTracking gives each
 * generated control an ID built from the record's ID, such as lbl12, txtTrack12 or ddlTrack12. A
 * later call finds those controls and only refreshes their values, and GetTrackRecList uses the
 * same IDs to copy the values back. So TrackingType and SearchID must stay the same between those
 * calls. SetFocus walks the panel to focus the first input and keeps its UniqueID in hfFocusID.
 */
using System;
using System.Collections.Generic;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

using FXC3.Entity.Cfg;
using FXC3.Entity.Msg;
using FXC3.BP.IF.Retr;
using FXC3.BP;
using Telerik.Web.UI;
using FXC3.Entity.Enum;
using System.Drawing;
using FXC3.BL.Data;

namespace WelsaRix.Web.Common.UserControl
{
    /// <summary>
    /// User control that CreateTracking fills with labels, Telerik inputs and validators, and that
    /// GetTrackRecList reads back.
    /// </summary>
    public class trackingKey : System.Web.UI.UserControl
    {
        /// <summary>
        /// Container for the generated table, or for the "no tracking" label. Every FindControl
        /// lookup in this class searches it.
        /// </summary>
        protected Panel pnlTrack;
        /// <summary>
        /// Holds the UniqueID of the control that SetCtrlFocus chose, so SetFocus can look it up
        /// through the Page.
        /// </summary>
        protected HiddenField hfFocusID;

        protected void
        Page_Load
            ( object
              sender,
              EventArgs
              e )
        {
        }

        /// <summary>
        /// The getter casts straight to Int64, so the stored value must be a long. Unset returns 0.
        /// Both retrieval calls pass this value.
        /// </summary>
        public long UserID
        {
            set {
                ViewState["UserID"] = value;
            }
            get {
                if( ViewState["UserID"] == null )
                    return 0;
                return ( Int64 )ViewState["UserID"];
            }
        }

        /// <summary>
        /// Specified the width of the label
        /// </summary>
        public Unit LabelWidth
        {
            // Unset means empty. CreateTracking then gives the label cell 1% width for type 1 and
            // 10% for the other types.
            set {
                ViewState["LabelWidth"] = value;
            }
            get {
                if( ViewState["LabelWidth"] == null ) {
                    return Unit.Empty;
                }
                return ( System.Web.UI.WebControls.Unit )ViewState["LabelWidth"];
            }
        }

        /// <summary>
        /// Specified the width of the column which put the RadTextBox, RadComboBox, RequiredFieldValidator and RegularExpressionValidator inside 
        /// </summary>
        public Unit ColumnWidth
        {
            // Unset means empty. The control cell then gets 99% width for types 1 and 3, and 80%
            // for the other types.
            set {
                ViewState["ColumnWidth"] = value;
            }
            get {
                if( ViewState["ColumnWidth"] == null ) {
                    return Unit.Empty;
                }
                return ( Unit )ViewState["ColumnWidth"];
            }
        }

        /// <summary>
        /// Specified the width of the RadTextBox and RadComboBox
        /// </summary>
        public Unit ControlWidth
        {
            // Unset means empty. Each RadTextBox and RadComboBox then gets 90% width.
            set {
                ViewState["ControlWidth"] = value;
            }
            get {
                if( ViewState["ControlWidth"] == null ) {
                    return Unit.Empty;
                }
                return ( Unit )ViewState["ControlWidth"];
            }
        }

        /// <summary>
        /// The indicate of the tracking type is TrackCfg, TrackRec, TrackValue
        /// 1. TrackCfg  : Build from TrackCfg
        /// 2. TrackRec  : Build from TrackRec
        /// 3. TrackVal  : Build from TRANSACTION, JOBTRACK and JOBTRACKEXT and store into TrackRec
        /// </summary>
        public int TrackingType
        {
            // Defaults to 1 when unset. Value 1 and value 3 take the config branch in
            // CreateTracking. Any other value takes the read-only value branch. Value 1 also
            // switches IDs to TrackCfgID.
            set {
                ViewState["TrackingType"] = value;
            }
            get {
                if( ViewState["TrackingType"] == null ) {
                    return 1;
                }
                return Convert.ToInt32( ViewState["TrackingType"] );
            }
        }

        /// <summary>
        /// Record set key passed to GetTrackRecList. For type 2, CreateTracking loads records only
        /// when this is above 0. Unset returns 0.
        /// </summary>
        public long SearchID
        {
            set {
                ViewState["SearchID"] = value;
            }
            get {
                if( ViewState["SearchID"] == null )
                    return 0;
                return Convert.ToInt64( ViewState["SearchID"] );
            }
        }

        /// <summary>
        /// Store the validator
        /// </summary>
        public ValidatorCollection Validators
        {
            // When unset, the getter returns a fresh empty collection each time.
            set {
                ViewState["Validators"] = value;
            }
            get {
                if( ViewState["Validators"] == null )
                    return new ValidatorCollection();
                return ( ValidatorCollection )ViewState["Validators"];
            }

        }

        /// <summary>
        /// Read Only
        /// </summary>
        public bool TrackingReadOnly
        {
            // Applied only in the value branch of CreateTracking, where it makes each text box
            // read-only.
            set {
                ViewState["TrackingReadOnly"] = value;
            }
            get {
                if( ViewState["TrackingReadOnly"] == null )
                    return false;
                return ( bool )ViewState["TrackingReadOnly"];
            }
        }

        /// <summary>
        /// Table width
        /// </summary>
        public Unit Width
        {
            // Width of the generated table. When unset, CreateTracking uses a 99% style width
            // instead.
            set {
                ViewState["TrackingWidth"] = value;
            }
            get {

                if( ViewState["TrackingWidth"] == null )
                    return Unit.Empty;
                return ( Unit )ViewState["TrackingWidth"];
            }
        }

        #region "Public Function"

        /// <summary>
        /// Generate and show the tracking key
        /// </summary>
        public void CreateTracking( bool showValue )
        {
            // Provider scoped to UserID and the global connection string. GetTrackRecList builds
            // it the same way.
            IObjRetrieval objRetrieval = ProviderBP.CreateObjRetrieval( UserID, true, SelreLio.Global.connStr );
            // Get Tracking information - get true value
            List<TrackRec> trackRecs = new List<TrackRec>();
            // Types 1 and 3 always load records. Type 2 loads only for a positive SearchID. Any
            // other TrackingType value leaves the list empty, so the "no tracking" message is
            // shown.
            if( ( TrackingType == 2 && SearchID > 0 ) || TrackingType == 1 || TrackingType == 3 )
                trackRecs = objRetrieval.GetTrackRecList( SearchID );

            // The format and required validators built below are added to this collection.
            ValidatorCollection valColl = Validators;

            // Validate
            if( trackRecs.Count > 0 ) {
                Table tbl = new Table();
                // A new Table always passes the type check, so the ID is set only when no
                // tblTracking exists in the panel yet. A repeat call adds a second table without
                // an ID.
                if( tbl.GetType().ToString().Equals( "System.Web.UI.WebControls.Table" ) && pnlTrack.FindControl( "tblTracking" ) == null ) {
                    tbl.ID = "tblTracking";
                }
                tbl.CellPadding = 0;
                tbl.CellSpacing = 0;
                if( Width == Unit.Empty ) {
                    tbl.Style[HtmlTextWriterStyle.Width] = "99%";
                }
                else {
                    tbl.Width = Width;
                }

                // Displays the table as an inline table rather than a block.
                tbl.Style[HtmlTextWriterStyle.Display] = "inline-table";

                Unit labelWidth = LabelWidth;
                Unit columnWidth = ColumnWidth;
                Unit controlWidth = ControlWidth;

                // For each record, the loop builds a label cell and a control cell. It adds the
                // row only when both cells end up filled.
                foreach( TrackRec trackRec in trackRecs ) {
                    TableRow tr = new TableRow();
                    TableCell tc_lbl = new TableCell();
                    TableCell tc_ctrl = new TableCell();
                    Label lbl = new Label();
                    RadTextBox rtxt = null;
                    RadComboBox rcb = null;
                    // The control IDs use TrackCfgID for type 1 and TrackRecID for the other
                    // types. Example: type 1 with TrackCfgID 12 gives lbl12, txtTrack12,
                    // ddlTrack12 and rfvTrack12.
                    string trackCfgID = ((TrackingType == 1) ? ((TrackCfg)trackRec).TrackCfgID.ToString() : trackRec.TrackRecID.ToString());
                    // Each record is cast to TrackCfg here whatever the type, so the list must
                    // hold TrackCfg objects. The trimmed label is used in the error messages.
                    string dispalyLabel = ((TrackCfg)trackRec).DisplayLabel.Trim();
                    string trackLabelID = string.Format( "lbl{0}", trackCfgID );
                    // The label cell is built only when lbl{id} is not already in the panel. On a
                    // repeat call it is skipped, so that row later fails the two-cell check.
                    if( lbl.GetType().ToString().Equals( "System.Web.UI.WebControls.Label" ) && pnlTrack.FindControl( trackLabelID ) == null ) {
                        lbl.ID = trackLabelID;
                        lbl.CssClass = "label";
                        lbl.Text = (( TrackCfg )trackRec).DisplayLabel;
                        tc_lbl.Wrap = false;
                        tc_lbl.VerticalAlign = VerticalAlign.Top;
                        tc_lbl.Controls.Add( lbl );

                        // Determine the width
                        if( LabelWidth == Unit.Empty ) {
                            if( TrackingType == 1 ) {
                                tc_lbl.Style[HtmlTextWriterStyle.Width] = "1%";
                            }
                            else {
                                tc_lbl.Style[HtmlTextWriterStyle.Width] = "10%";
                            }
                        }
                        else {
                            tc_lbl.Style[HtmlTextWriterStyle.Width] = LabelWidth.ToString();
                        }

                        tr.Cells.Add( tc_lbl );
                    }
                    // Types 1 and 3 build editable inputs with validators. All other types show
                    // the stored value in a text box.
                    if( TrackingType == 1 || TrackingType == 3 ) {
                        #region "Track Config"

                        // Numeric format code kept as text. It is parsed to an int below when it
                        // is not empty.
                        string trackDataFormat = ((TrackCfg)trackRec).DataFormat.ToString();
                        int trackMinLen = 0;
                        int trackMaxLen = 255;

                        // The length bounds start at 0 and 255. Each one is replaced by the
                        // configured value whenever that value's text is not empty.
                        if( !String.IsNullOrEmpty( ((TrackCfg)trackRec).MinLenSet.ToString().Trim() ) ) {
                            trackMinLen = ((TrackCfg)trackRec).MinLenSet;
                        }

                        if( !String.IsNullOrEmpty( ((TrackCfg)trackRec).MaxLenSet.ToString().Trim() ) ) {
                            trackMaxLen = ((TrackCfg)trackRec).MaxLenSet;
                        }

                        // If its a text box
                        if( ((TrackCfg)trackRec).SetDictID.Equals( 0 ) || ((TrackCfg)trackRec).SetDictID.Equals( -1 ) ) {
                            rtxt = new RadTextBox();

                            // Then compare the data format. If any of it match, break and start to create the control
                            string trackTxtBoxID = string.Format( "txtTrack{0}", trackCfgID );

                            // Check whether the control created before
                            if( rtxt.GetType().ToString().Equals( "Telerik.Web.UI.RadTextBox" ) && pnlTrack.FindControl( trackTxtBoxID ) == null ) {
                                string errMsg = string.Empty; // for display error message
                                rtxt.ID = trackTxtBoxID;
                                if( controlWidth == Unit.Empty ) {
                                    rtxt.Width = Unit.Percentage( 90 );
                                }
                                else {
                                    rtxt.Width = controlWidth;
                                }

                                // If showValue is set and TrackingType = 3 to display the TrackValue
                                if( (TrackingType == 3) & showValue ) {
                                    rtxt.Text = trackRec.TrackValue;
                                }

                                // For type 1 the box is new and its text is empty, so it takes the
                                // single-line branch. Type 3 measures the stored value instead.
                                string trackVal = rtxt.Text.Trim();
                                if( TrackingType == 3 ) {
                                    trackVal = trackRec.TrackValue.ToString().Trim();
                                }

                                // Determine Input Mode
                                if( trackVal.Length > 20 ) {
                                    rtxt.TextMode = InputMode.MultiLine;
                                    rtxt.Rows = 2;
                                    rtxt.Attributes.Add( "onkeypress", "return isMaxLength(this);" );
                                }
                                else {
                                    rtxt.MaxLength = 255;
                                }
                                rtxt.Wrap = true;
                                rtxt.CssClass = "label"; 

                                tc_ctrl.Controls.Add( rtxt );

                                // Create the data format validation
                                if( !String.IsNullOrEmpty( trackDataFormat ) ) {
                                    // Codes below 7 map to built-in patterns through
                                    // DataFormatParseValue. Codes 7 and above use the record's
                                    // CustomFormat text as the pattern. Example: code 4 gives \d*,
                                    // which only accepts digits.
                                    int trackDataFormatType = int.Parse( trackDataFormat );
                                    string trackRegEx = string.Empty;

                                    errMsg = "Invalid {0} data format ({1})";

                                    // A global "Message" resource TrackInvalidFormat replaces the
                                    // default text. Slot {0} takes the label and slot {1} takes
                                    // the format description.
                                    if( this.GetGlobalResourceObject( "Message", "TrackInvalidFormat" ) != null ) {
                                        errMsg = this.GetGlobalResourceObject( "Message", "TrackInvalidFormat" ).ToString().Trim();
                                    }


                                    // The format description comes from DataFormatParse. For code
                                    // 8 it includes the CustomFormat text.
                                    string trackErrMsg = string.Format( errMsg, dispalyLabel, DataFormatParse( ((TrackCfg)trackRec).DataFormat, ((TrackCfg)trackRec).CustomFormat ) );

                                    if( trackDataFormatType < 7 ) {
                                        trackRegEx = DataFormatParseValue( trackDataFormatType );
                                    }
                                    else {
                                        trackRegEx = ((TrackCfg)trackRec).CustomFormat.ToString().Trim();
                                    }

                                    // The ASP.NET regular expression validator needs the whole
                                    // input to match and skips empty input. Its "*" marker and the
                                    // validators below all share the "save" validation group.
                                    RegularExpressionValidator dataFormatReg = new RegularExpressionValidator();
                                    dataFormatReg.ErrorMessage = trackErrMsg;
                                    dataFormatReg.ForeColor = Color.Red;
                                    dataFormatReg.Text = "*";
                                    dataFormatReg.ControlToValidate = rtxt.ID;
                                    dataFormatReg.ValidationExpression = trackRegEx;
                                    dataFormatReg.Font.Bold = true;
                                    dataFormatReg.ValidationGroup = "save";
                                    tc_ctrl.Controls.Add( dataFormatReg );
                                    valColl.Add( dataFormatReg );
                                }

                                // Create the MinLen and MaxLen validation
                                RegularExpressionValidator lenReg = new RegularExpressionValidator();
                                string lenExp = string.Empty;
                                string lenErrMsg = string.Empty;
                                // Picks the length pattern from the bounds. Example: min 2 and max
                                // 10 give .{2,10}. A negative max gives an open range such as
                                // .{2,}. A negative min gives .{0,10}. If both are negative, no
                                // length validator is added.
                                if( trackMinLen > -1 && trackMaxLen > -1 ) {
                                    lenExp = ".{" + trackMinLen.ToString() + "," + trackMaxLen.ToString() + "}";
                                    errMsg = "The {0} input length must between {1} and {2}.";
                                    // Resources TrackLenVal1, TrackLenVal2 and TrackLenVal3
                                    // override the matching default messages.
                                    if( this.GetGlobalResourceObject( "Message", "TrackLenVal1" ) != null ) {
                                        errMsg = this.GetGlobalResourceObject( "Message", "TrackLenVal1" ).ToString().Trim();
                                    }
                                    lenErrMsg = string.Format( errMsg, dispalyLabel, trackMinLen.ToString(), trackMaxLen.ToString() );
                                }
                                else if( trackMinLen > -1 && trackMaxLen < 0 ) {
                                    lenExp = ".{" + trackMinLen.ToString() + ",}";
                                    errMsg = "The {0} input minimum length is {1}. ";
                                    if( this.GetGlobalResourceObject( "Message", "TrackLenVal2" ) != null )
                                        errMsg = this.GetGlobalResourceObject( "Message", "TrackLenVal2" ).ToString().Trim();
                                    lenErrMsg = string.Format( errMsg, dispalyLabel, trackMinLen.ToString() );
                                }
                                else if( trackMinLen < 0 && trackMaxLen > -1 ) {
                                    lenExp = ".{0," + trackMaxLen.ToString() + "}";
                                    errMsg = "The {0} input maximum length is {1}. ";
                                    if( this.GetGlobalResourceObject( "Message", "TrackLenVal3" ) != null )
                                        errMsg = this.GetGlobalResourceObject( "Message", "TrackLenVal3" ).ToString().Trim();
                                    lenErrMsg = string.Format( errMsg, dispalyLabel, trackMaxLen.ToString() );
                                }

                                // The length validator is added to the cell only when a pattern
                                // was built.
                                if( !String.IsNullOrEmpty( lenExp ) ) {
                                    lenReg.ValidationExpression = lenExp;
                                    lenReg.ControlToValidate = rtxt.ID;
                                    lenReg.ErrorMessage = lenErrMsg;
                                    lenReg.ForeColor = Color.Red;
                                    lenReg.Text = "*";
                                    lenReg.ValidationGroup = "save";
                                    lenReg.Font.Bold = true;
                                    tc_ctrl.Controls.Add( lenReg );
                                }
                            }
                            else if( pnlTrack.FindControl( trackTxtBoxID ) != null ) {
                                rtxt = ( RadTextBox )pnlTrack.FindControl( trackTxtBoxID );
                                if( (TrackingType == 3) & showValue ) {
                                    rtxt.Text = trackRec.TrackValue;
                                }
                            }
                        }
                        else // Drop Down List
                        {
                            rcb = new RadComboBox();
                            string trackCbID = string.Format( "ddlTrack{0}", trackCfgID );
                            // Check whether the control created before
                            if( rcb.GetType().ToString().Equals( "Telerik.Web.UI.RadComboBox" ) && pnlTrack.FindControl( trackCbID ) == null ) {
                                rcb.ID = trackCbID;
                                rcb.MarkFirstMatch = true;
                                if( controlWidth == Unit.Empty ) {
                                    rcb.Width = Unit.Percentage( 90 );
                                }
                                else {
                                    rcb.Width = controlWidth;
                                }

                                rcb.DataTextField = "value";
                                rcb.DataValueField = "key";
                                // Binds the dictionary values of set SetDictID. Each item's "key"
                                // becomes its value and "value" becomes its text.
                                rcb.DataSource = DataRetrieval.GetGeneralDataSources( UserID, RetrieveTypes.DictVals_BySetID, ( ( TrackCfg )trackRec ).SetDictID );
                                rcb.DataBind();

                                // If showValue is set and TrackingType = 3 to display the TrackValue
                                if( (TrackingType == 3) & showValue ) {
                                    // Selects the stored DictValueID if the list contains it, and
                                    // falls back to the first item otherwise.
                                    if( rcb.FindItemByValue( trackRec.DictValueID.ToString() ) != null ) {
                                        rcb.SelectedValue = trackRec.DictValueID.ToString();
                                    }
                                    else {
                                        rcb.SelectedIndex = 0;
                                    }
                                }

                                // Determine the number of items
                                if( rcb.Items.Count > 5 ) {
                                    rcb.Height = Unit.Pixel( 100 );
                                }
                                else {
                                    rcb.Height = Unit.Empty;
                                }
                                tc_ctrl.Style.Add( HtmlTextWriterStyle.PaddingBottom, "1px" );
                                tc_ctrl.Controls.Add( rcb );
                            }
                            else if( pnlTrack.FindControl( trackCbID ) != null ) {
                                rcb = ( RadComboBox )pnlTrack.FindControl( trackCbID );
                                if( (TrackingType == 3) & showValue ) {
                                    if( rcb.FindItemByValue( trackRec.DictValueID.ToString() ) != null ) {
                                        rcb.SelectedValue = trackRec.DictValueID.ToString();
                                    }
                                    else {
                                        rcb.SelectedIndex = 0;
                                    }
                                }
                            }
                        }

                        // Create required field validator
                        if( ( ( TrackCfg )trackRec ).IsRequired ) {
                            RequiredFieldValidator rfv = new System.Web.UI.WebControls.RequiredFieldValidator();
                            string reqValID = string.Format( "rfvTrack{0}", trackCfgID );
                            // Adds the required validator only once per record, keyed by
                            // rfvTrack{id}. The ErrReqField local resource must exist, because its
                            // text is read without a null check.
                            if( rfv.GetType().ToString().Equals( "System.Web.UI.WebControls.RequiredFieldValidator" ) && pnlTrack.FindControl( reqValID ) == null ) {
                                rfv.ValidationGroup = "save";
                                rfv.ErrorMessage = string.Format( "{0} {1}", dispalyLabel, GetLocalResourceObject( "ErrReqField" ).ToString().Trim() );
                                rfv.ForeColor = Color.Red;
                                rfv.Text = "*";
                                rfv.Font.Bold = true;
                                // Points at the combo when one was built or found for this record.
                                // Otherwise it points at the text box.
                                if( rcb == null ) {
                                    rfv.ControlToValidate = rtxt.ID;
                                }
                                else {
                                    rfv.ControlToValidate = rcb.ID;
                                }

                                tc_ctrl.Controls.Add( rfv );
                                valColl.Add( rfv );
                            }
                        }


                        if( columnWidth == Unit.Empty ) {
                            tc_ctrl.Style[HtmlTextWriterStyle.Width] = "99%";
                        }
                        else {
                            tc_ctrl.Style[HtmlTextWriterStyle.Width] = columnWidth.ToString();
                        }
                        #endregion "Track Config"
                    } else {
                        #region "Track Value"
                        // Value branch: one text box per record, pre-filled with the stored value
                        // and made read-only through TrackingReadOnly.
                        rtxt = new RadTextBox();

                        // Then compare the data format. If any of it match, break and start to create the control
                        string trackTxtBoxID = string.Format( "txtTrack{0}", trackCfgID );

                        // Check whether the control created before
                        if( rtxt.GetType().ToString().Equals( "Telerik.Web.UI.RadTextBox" ) && pnlTrack.FindControl( trackTxtBoxID ) == null ) {
                            rtxt.ID = trackTxtBoxID;
                            rtxt.Text = trackRec.TrackValue.ToString().Trim();
                            if( controlWidth == Unit.Empty ) {
                                rtxt.Width = Unit.Percentage( 90 );
                            }
                            else {
                                rtxt.Width = controlWidth;
                            }
                            rtxt.ReadOnly = TrackingReadOnly;

                            // Determine Input Mode
                            if( rtxt.Text.Length > 20 ) {
                                rtxt.TextMode = InputMode.MultiLine;
                                rtxt.Rows = 2;
                            }
                            rtxt.Wrap = true;
                            rtxt.CssClass = "label";
                            rtxt.MaxLength = 255;
                            tc_ctrl.Controls.Add( rtxt );

                            if( columnWidth == Unit.Empty ) {
                                tc_ctrl.Style[HtmlTextWriterStyle.Width] = "80%";
                            }
                            else {
                                tc_ctrl.Style[HtmlTextWriterStyle.Width] = columnWidth.ToString();
                            }
                        }
                        else if( pnlTrack.FindControl( trackTxtBoxID ) != null ) {
                            rtxt = ( RadTextBox )pnlTrack.FindControl( trackTxtBoxID );
                            rtxt.Text = trackRec.TrackValue;
                        }
                        #endregion
                    }

                    // Add the control
                    if( tc_ctrl.Controls.Count != 0 ) {
                        tr.Cells.Add( tc_ctrl );
                    }

                    // A row is added only with both a new label cell and a filled control cell. On
                    // a repeat call, the existing controls are updated in place and no duplicate
                    // row is created.
                    if( tr.Cells.Count == 2 ) {
                        tbl.Rows.Add( tr );
                    }
                }

                // The table is added even when no rows were added to it.
                pnlTrack.Controls.Add( tbl );
            }
            else  // Show message
            {
                // With no records, the panel shows the ErrNoTrackingFound local resource text. The
                // ID "lbl" is set only when no such control exists yet.
                Label lbl = new Label();
                if( lbl.GetType().ToString().Equals( "System.Web.UI.WebControls.Label" ) && pnlTrack.FindControl( "lbl" ) == null ) {
                    lbl.ID = "lbl";
                }
                lbl.CssClass = "label";
                lbl.Text = GetLocalResourceObject( "ErrNoTrackingFound" ).ToString().Trim();
                pnlTrack.Controls.Add( lbl );
            }
        }

        private void GetDTTracks()
        {
            switch( TrackingType )
            {
                case 1:
                    // TrackCfg
                    break;
                case 2:
                    // TrackRec
                    break;
                case 3:
                    // TrackValue
                    break;
            }

        }

        /// <summary>
        /// Put the focus to the first control in the panel
        /// </summary>
        public void SetFocus()
        {
            // Loop each control in the controls collection
            SetCtrlFocus( pnlTrack.Controls );
            // Put the Focus
            Control ctrl = this.Page.FindControl(hfFocusID.Value.Trim());
            // If SetCtrlFocus found nothing, the hidden field keeps any earlier value, such as one
            // posted back, and that control gets focus instead.
            if ( ctrl != null ) ctrl.Focus();
            
        }

        /// <summary>
        /// Determine which control in the controls collection can be use to receive the focus
        /// </summary>
        /// <returns></returns>
        public bool SetCtrlFocus( ControlCollection controls )
        {
            // Depth-first search in control order. It stops at the first TextBox or RadComboBox,
            // focuses it and records its UniqueID. A true result from a child collection ends the
            // outer loop. An empty collection returns false.
            bool foundFlag = false;
            foreach( Control ctrl in controls ) {
                if( ctrl is TextBox || ctrl is RadComboBox ) {
                    foundFlag = true;
                    ctrl.Focus();
                    hfFocusID.Value = ctrl.UniqueID;
                    break;
                }
                else if( ctrl.Controls.Count > 0 ) {
                    if( SetCtrlFocus( ctrl.Controls ) ) {
                        foundFlag = true;
                        break;
                    }
                }
            }
            return foundFlag;
        }
        #endregion "Public Function"

        #region "Private Function"

        /// <summary>
        /// Turns a format code into the description used in error messages. Codes 1 to 8 each have
        /// a text, code 8 adds regFormat, and any other code reads "freeform".
        /// </summary>
        private string DataFormatParse( int dataFormat, string regFormat )
        {
            string strDataFormat = "freeform";
            switch( dataFormat )
            {
                case 1:
                    strDataFormat = "freeform";
                    break;
                case 2:
                    strDataFormat = "alpha";
                    break;
                case 3:
                    strDataFormat = "alpha numeric";
                    break;
                case 4:
                    strDataFormat = "numeric";
                    break;
                case 5:
                    strDataFormat = "integer number";
                    break;
                case 6:
                    strDataFormat = "decimal number";
                    break;
                case 7:
                    strDataFormat = "custom mask";
                    break;
                case 8:
                    strDataFormat = string.Format( "regular expression - {0}", regFormat );
                    break;
            }
            return strDataFormat;
        }

        /// <summary>
        /// Returns the pattern for a format code. Codes 1 to 6 give patterns, and any other code
        /// below 7, such as 0, gives .* which accepts everything. Example for code 5, with the
        /// whole-match rule of the validator: "12" and "-3" pass, while "03" and "1.5" fail. Code 6
        /// also accepts "3.25".
        /// </summary>
        private string DataFormatParseValue( int dataFormat )
        {
            string strDataFormat = ".*";
            switch( dataFormat )
            {
                case 1:
                    // freeform
                    strDataFormat = ".*".Trim();
                    break;
                case 2:
                    // alpha
                    strDataFormat = "[a-zA-Z]*".Trim();
                    break;
                case 3:
                    // alpha numeric
                    strDataFormat = @"\w*".Trim();
                    break;
                case 4:
                    // numeric
                    strDataFormat = @"\d*".Trim();
                    break;
                case 5:
                    // integer number
                    strDataFormat = @"^-?([1-9]\d*|[0-9])".Trim();
                    break;
                case 6:
                    // decimal number
                    strDataFormat = @"^-?([1-9]\d*|[0-9])(\.\d*)?".Trim();
                    break;
                case 7:
                    // custom mask
                    strDataFormat = "custom mask";
                    break;
                case 8:
                    // regular expression
                    strDataFormat = "regular expression";
                    break;
            }
            return strDataFormat;
        }

        /// <summary>
        /// Returns a list of TrackRec by TrackingType
        /// </summary>
        /// <returns></returns>
        public List<TrackRec> GetTrackRecList()
        {
            // Reloads the records for SearchID without the type check used in CreateTracking, then
            // overwrites each TrackValue from the control with the matching ID. The controls must
            // already exist, which means CreateTracking has to run first on the same request.
            IObjRetrieval objRetrieval = ProviderBP.CreateObjRetrieval( UserID, true, SelreLio.Global.connStr );
            List<TrackRec> trackRecs = objRetrieval.GetTrackRecList( SearchID );
            foreach( TrackRec trackRec in trackRecs )
            {
                // Get all control's id
                string trackCfgID = ( TrackingType == 1 ) ? ( ( TrackCfg )trackRec ).TrackCfgID.ToString().Trim() : trackRec.TrackRecID.ToString().Trim();
                RadTextBox rtxt = null;
                RadComboBox rcb = null;
                // Determine which control to be replace
                if( pnlTrack.FindControl( string.Format( "txtTrack{0}", trackCfgID ) ) != null ) {
                    rtxt = ( RadTextBox )pnlTrack.FindControl( string.Format( "txtTrack{0}", trackCfgID ) );
                    trackRec.TrackValue = rtxt.Text.Trim();
                }
                else if( pnlTrack.FindControl( string.Format( "ddlTrack{0}", trackCfgID ) ) != null ) {
                    rcb = ( RadComboBox )pnlTrack.FindControl( string.Format( "ddlTrack{0}", trackCfgID ) );
                    trackRec.TrackValue = rcb.SelectedValue.Trim();
                }

            }
            return trackRecs;
        }

        #endregion "Private Function"
    }
}
