
namespace SelreLio.Admin.DmnSetting
{
    public partial class TrackCfg
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmTrackCfg;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSavenClose;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgTrack;
        protected global::System.Web.UI.WebControls.Label lblTrackKey;
        protected global::System.Web.UI.WebControls.Label lblDomain;
        protected global::Telerik.Web.UI.RadComboBox ddlDomain;
        protected global::System.Web.UI.WebControls.Label lblDispLbl;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvDispLbl;
        protected global::Telerik.Web.UI.RadTextBox txtDispLbl;
        protected global::System.Web.UI.WebControls.Label lblDataFormat;
        protected global::Telerik.Web.UI.RadComboBox ddlDataFormat;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow rowMask;
        protected global::Telerik.Web.UI.RadTextBox txtMask;
        protected global::System.Web.UI.WebControls.Label lblMinLength;
        protected global::System.Web.UI.WebControls.CompareValidator covMinLength;
        protected global::Telerik.Web.UI.RadNumericTextBox txtMinLength;
        protected global::System.Web.UI.WebControls.Label lblMaxLength;
        protected global::Telerik.Web.UI.RadNumericTextBox txtMaxLength;
        protected global::System.Web.UI.WebControls.Label lblIsRequired;
        protected global::Telerik.Web.UI.RadComboBox ddlIsRequired;
        protected global::System.Web.UI.WebControls.Label lblActv;
        protected global::Telerik.Web.UI.RadComboBox ddlActv;
        protected global::System.Web.UI.WebControls.Label lblValDict;
        protected global::Telerik.Web.UI.RadComboBox ddlValDict;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
