namespace SelreLio.Admin.Services
{
    public partial class aImportAgentCustomRules
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmImptACR;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnImport;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Label lblFxAgnt;
        protected global::Telerik.Web.UI.RadComboBox ddlFxAgnt;
        protected global::System.Web.UI.WebControls.Label lblDR;
        protected global::System.Web.UI.WebControls.Label lblDRFormat;
        protected global::Telerik.Web.UI.RadTextBox txtDR;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
