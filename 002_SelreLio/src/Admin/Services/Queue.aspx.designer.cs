namespace SelreLio.Admin.Services
{
    public partial class Admin_Services_Queue
    {
        protected global::System.Web.UI.HtmlControls.HtmlMeta metaRefresh;
        protected global::System.Web.UI.HtmlControls.HtmlForm frmQueue;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnLabel;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnMsgType;
        protected global::Telerik.Web.UI.RadToolBarDropDown tlbddlAction;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnPause;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnResume;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnCancel;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnPurge;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnReschedule;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnReset;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnForceReschedule;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnForceReset;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::Telerik.Web.UI.RadToolBarSplitButton tlbbtnRefreshInt;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::SelreLio.Common.UserControl.FXGrid grdQueue;
        protected global::System.Web.UI.WebControls.Label lblNoRecords;
        protected global::System.Web.UI.WebControls.Panel pnlTimer;
        protected global::System.Web.UI.Timer tmRefresh;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
