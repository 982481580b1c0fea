using SelreLio.Common;

namespace SelreLio.Admin.DmnSetting
{
    public partial class aImportDmnCustomRules
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmImptDmnCR;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnImport;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Label lblDmn;
        protected global::Telerik.Web.UI.RadComboBox ddlDomain;
        protected global::System.Web.UI.WebControls.Label lblDialRule;
        protected global::System.Web.UI.WebControls.Label lblDialRuleFormat;
        protected global::System.Web.UI.WebControls.Label lblDialRuleReplace;
        protected global::System.Web.UI.WebControls.Label lblDialRuleAppend;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvDialRule;
        protected global::Telerik.Web.UI.RadTextBox txtDialRule;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
    }
}
