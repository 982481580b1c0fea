namespace SelreLio.Admin.DmnSetting
{
    public partial class Admin_DmnSetting_BlackListSubs
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmBLSub;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSearch;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::SelreLio.Common.UserControl.FXGrid grdBLSub;
        protected global::Telerik.Web.UI.RadWindow winBLSub;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
