namespace SelreLio.Outlook
{
    public partial class search
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmUsrSearch;

        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;

        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;

        protected global::Telerik.Web.UI.RadToolBar tlbMenu;

        protected global::Telerik.Web.UI.RadToolBarButton btnMoveToTrash;

        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnDelPerm;

        protected global::Telerik.Web.UI.RadToolBarButton tlbSep1;

        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnFwdToUsr;

        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnResendMsg;

        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRetryFailDelv;

        protected global::Telerik.Web.UI.RadToolBarButton tlbSep2;

        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnCancelMsg;

        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnPauseMsg;

        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnResumeMsg;

        protected global::Telerik.Web.UI.RadToolBarButton tlbSep3;

        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnAssignMsg;

        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;

        protected global::Telerik.Web.UI.RadToolBarSplitButton tlbbtnRefreshInt;

        protected global::System.Web.UI.WebControls.ValidationSummary vs;

        protected FXCLabel labeling;

        protected global::SelreLio.Common.UserControl.FXGrid grdSearch;

        protected global::System.Web.UI.WebControls.Panel pnlTimer;

        protected global::System.Web.UI.Timer tmRefresh;

        protected global::Telerik.Web.UI.RadWindowManager winMgr;

        protected global::Telerik.Web.UI.RadWindow winAction;

        protected global::Telerik.Web.UI.RadWindow winViewer;

        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;

        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;

        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
