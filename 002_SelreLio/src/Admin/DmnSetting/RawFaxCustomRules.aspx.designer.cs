using SelreLio.Common.UserControl;

namespace SelreLio.Admin.DmnSetting
{
    public partial class RawFaxCustomRules
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmRawFaxCustRl;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSavenClose;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu2;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnAdd;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRemove;
        protected global::SelreLio.Common.UserControl.FXGrid grdCustomDR;
        protected global::Telerik.Web.UI.RadToolTip ttpMove;
        protected global::System.Web.UI.WebControls.HiddenField hfCustomID;
        protected global::System.Web.UI.WebControls.Label lblDRTitle;
        protected global::System.Web.UI.WebControls.RangeValidator rvMoveRule;
        protected global::Telerik.Web.UI.RadNumericTextBox txtMoveRule;
        protected global::Telerik.Web.UI.RadButton btnMoveRule;
        protected global::Telerik.Web.UI.RadWindow winRFCR;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
