namespace SelreLio.Outlook
{
    public partial class User_Settings_Delegation
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmUsrDelg;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnNew;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRemove;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCLabel labeling;
        protected global::SelreLio.Common.UserControl.FXGrid grdDelg;
        protected global::Telerik.Web.UI.RadWindowManager WindowManager;
        protected global::Telerik.Web.UI.RadWindow DelegationProfileDialog;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
        protected global::Telerik.Web.UI.RadWindowManager winMgr;
        protected global::Telerik.Web.UI.RadWindow winDelg;
    }
}
