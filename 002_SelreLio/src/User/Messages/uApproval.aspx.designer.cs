namespace SelreLio.User.Messages
{
    public partial class uApproval
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmApproval;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadSplitter spt;
        protected global::Telerik.Web.UI.RadPane paneTop;
        protected global::Telerik.Web.UI.RadToolBar tlbUnrouted;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnApproval;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::Telerik.Web.UI.RadToolBarSplitButton tlbbtnInterval;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnNoAuto;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtn30sec;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtn1min;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtn5min;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtn10min;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnDelete;
        protected global::Telerik.Web.UI.RadToolBarDropDown tlbbtnPrint;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnLocalPrinter;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnNetworkPrinter;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnApprove;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnDisapprove;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSwitchToGrid;
        protected global::System.Web.UI.WebControls.Label lblRequestor;
        protected global::Telerik.Web.UI.RadTextBox txtRequestor;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::Telerik.Web.UI.RadTextBox txtStatus;
        protected global::System.Web.UI.WebControls.Label lblDesc;
        protected global::Telerik.Web.UI.RadTextBox txtDescription;
        protected global::System.Web.UI.WebControls.Label lblComment;
        protected global::Telerik.Web.UI.RadTextBox txtComment;
        protected global::Telerik.Web.UI.RadListView lstUsers;
        protected global::System.Web.UI.WebControls.Label lblNaviTitle;
        protected global::Telerik.Web.UI.RadDataPager pagerUnroutedMsg;
        protected global::Telerik.Web.UI.RadPane paneBottom;
        protected global::Telerik.Web.UI.RadSplitter sptBottom;
        protected global::Telerik.Web.UI.RadPane paneLeft;
        protected global::System.Web.UI.WebControls.Label lblMsgInfo;
        protected global::System.Web.UI.WebControls.Label lblMsgNo;
        protected global::Telerik.Web.UI.RadTextBox txtMsgNo;
        protected global::System.Web.UI.WebControls.Label lblDateRecv;
        protected global::Telerik.Web.UI.RadTextBox txtDateRecv;
        protected global::System.Web.UI.WebControls.Label lblRecipient;
        protected global::Telerik.Web.UI.RadTextBox txtRecipient;
        protected global::System.Web.UI.WebControls.Label lblPages;
        protected global::Telerik.Web.UI.RadTextBox txtPageCount;
        protected global::System.Web.UI.WebControls.Label lblFrom;
        protected global::Telerik.Web.UI.RadTextBox txtFrom;
        protected global::System.Web.UI.WebControls.Label lblCSID;
        protected global::Telerik.Web.UI.RadTextBox txtCSID;
        protected global::System.Web.UI.WebControls.Label lblSubject;
        protected global::Telerik.Web.UI.RadTextBox txtSubject;
        protected global::Telerik.Web.UI.RadSplitBar paneSplitBar;
        protected global::Telerik.Web.UI.RadPane paneRight;
    }
}
