using SelreLio.Common.UserControl;

namespace SelreLio.Outlook
{
    public partial class umsg
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmUsrMsg;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnFolderName;
        protected global::Telerik.Web.UI.RadToolBarSplitButton tlbbtnNew;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnBC;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnNewSep;
        protected global::Telerik.Web.UI.RadToolBarDropDown tlbddlAction;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnMarkRead;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnMarkUnread;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSep0;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnMoveToTrash;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnDeleteMsg;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnDeletePermanent;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSep1;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnFwdUsr;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSep2;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnResendMsg;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRetryFailDelivery;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnCancelMsg;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnPauseMsg;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnResumeMsg;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSep3;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnPrintLocal;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnPrintNetwork;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSep4;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnAssignMsg;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnApproveMsg;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnDisapproveMsg;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSep5;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRetryFailedNoti;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnNotSpam;
        protected global::Telerik.Web.UI.RadToolBarDropDown tlbbtnMove;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnMoveSep;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::Telerik.Web.UI.RadToolBarSplitButton tlbbtnRefreshInt;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSearch;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnFilter;
        protected global::Telerik.Web.UI.RadToolBarSplitButton tlbddlFilter;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnAll;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnAwaitApproval;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnApproved;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnDisapproved;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnCancel;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnFilterSep;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnToMsgView;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCLabel labeling;
        protected global::SelreLio.Common.UserControl.FXGrid grdMsg;
        protected global::System.Web.UI.WebControls.Panel pnlTimer;
        protected global::System.Web.UI.Timer tmRefresh;
        protected global::Telerik.Web.UI.RadWindowManager winMgr;
        protected global::Telerik.Web.UI.RadWindow winAction;
        protected global::Telerik.Web.UI.RadWindow winPrintNet;
        protected global::Telerik.Web.UI.RadWindow winNew;
        protected global::Telerik.Web.UI.RadWindow winBroadcast;
        protected global::Telerik.Web.UI.RadWindow winViewer;
        protected global::Telerik.Web.UI.RadWindow winPrintLocal;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
