using SelreLio.Common;

namespace SelreLio.Admin.DmnSetting
{
    public partial class aReadDirectorySync
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmReadDirSync;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Image imgDirConn;
        protected global::System.Web.UI.WebControls.Label lblDirConnInfo;
        protected global::System.Web.UI.WebControls.Label lblSrchPath;
        protected global::Telerik.Web.UI.RadTextBox txtSrchPath;
        protected global::System.Web.UI.WebControls.Label lblSrchFilter;
        protected global::Telerik.Web.UI.RadTextBox txtSrchFilter;
        protected global::System.Web.UI.WebControls.Image imgDirConn2;
        protected global::System.Web.UI.WebControls.Label lblDirAttrMap;
        protected global::System.Web.UI.WebControls.Label lblDesc;
        protected global::Telerik.Web.UI.RadTextBox txtDesc;
        protected global::System.Web.UI.WebControls.Label lblDispNm;
        protected global::Telerik.Web.UI.RadTextBox txtDispNm;
        protected global::System.Web.UI.WebControls.Label lblFirstNm;
        protected global::Telerik.Web.UI.RadTextBox txtFirstNm;
        protected global::System.Web.UI.WebControls.Label lblMidNm;
        protected global::Telerik.Web.UI.RadTextBox txtMidNm;
        protected global::System.Web.UI.WebControls.Label lblLastNm;
        protected global::Telerik.Web.UI.RadTextBox txtLastNm;
        protected global::System.Web.UI.WebControls.Label lblCompNm;
        protected global::Telerik.Web.UI.RadTextBox txtCompNm;
        protected global::System.Web.UI.WebControls.Label lblUsrNm;
        protected global::Telerik.Web.UI.RadTextBox txtUsrNm;
        protected global::System.Web.UI.WebControls.Label lblFxNum;
        protected global::Telerik.Web.UI.RadTextBox txtFxNum;
        protected global::System.Web.UI.WebControls.Label lblEml;
        protected global::Telerik.Web.UI.RadTextBox txtEml;
        protected global::System.Web.UI.WebControls.Label lblRouteDigit;
        protected global::Telerik.Web.UI.RadTextBox txtRouteDigit;
        protected global::System.Web.UI.WebControls.Label lblTelNum;
        protected global::Telerik.Web.UI.RadTextBox txtTelNum;
        protected global::System.Web.UI.WebControls.Label lblSyncID;
        protected global::Telerik.Web.UI.RadTextBox txtSyncID;
        protected global::System.Web.UI.WebControls.Label lblGroup;
        protected global::Telerik.Web.UI.RadTextBox txtGroup;
        protected global::System.Web.UI.WebControls.Label lblDistNm;
        protected global::Telerik.Web.UI.RadTextBox txtDistNm;
        protected global::System.Web.UI.WebControls.Label lblCP;
        protected global::Telerik.Web.UI.RadTextBox txtCP;
        protected global::System.Web.UI.WebControls.Label lblPriority;
        protected global::Telerik.Web.UI.RadTextBox txtPriority;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Image imgDirConn3;
        protected global::System.Web.UI.WebControls.Label lblResultFromReadingDir;
        protected global::System.Web.UI.WebControls.Label lblTotalUsr;
        protected global::Telerik.Web.UI.RadTextBox txtTotalUsr;
        protected global::SelreLio.Common.UserControl.FXGrid grdReadDir;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgAlp;
    }
}
