namespace SelreLio.Admin.Utilities
{
    public partial class aPurge
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmPurge;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSaveAll;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected global::FXCNotification notification;
        protected global::System.Web.UI.WebControls.Image imgDmn;
        protected global::System.Web.UI.WebControls.Label lblDomain;
        protected global::Telerik.Web.UI.RadComboBox ddlDomain;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgIndex;
        protected global::System.Web.UI.WebControls.Label lblPurgeSett;
        protected global::System.Web.UI.WebControls.Label lblPrgAction;
        protected global::Telerik.Web.UI.RadComboBox ddlPrgAction;
        protected global::System.Web.UI.WebControls.Label lblStartPrg;
        protected global::Telerik.Web.UI.RadTimePicker tpStartPrg;
        protected global::System.Web.UI.WebControls.Label lblPrgOlder;
        protected global::Telerik.Web.UI.RadNumericTextBox txtPrgOlder;
        protected global::System.Web.UI.WebControls.Label lblEnable;
        protected global::Telerik.Web.UI.RadComboBox ddlEnable;
        protected global::System.Web.UI.WebControls.Label lblPrgExtDwlOpt;
        protected global::Telerik.Web.UI.RadComboBox ddlPrgExtDwlOpt;
        protected global::System.Web.UI.WebControls.Label lblLastPrg;
        protected global::System.Web.UI.WebControls.Label lblLastPrgVal;
        protected global::System.Web.UI.WebControls.HiddenField hfPurgeID;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
