namespace SelreLio.User.Messages
{
    public partial class MessageAction
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmMsgAction;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnFwd;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnAssign;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnAddRecp;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSearch;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Label lblActionTitle;
        protected global::System.Web.UI.WebControls.Label lblUsrFrm;
        protected global::Telerik.Web.UI.RadComboBox ddlDomain;
        protected global::System.Web.UI.WebControls.Label lblSlctUsr;
        protected global::System.Web.UI.WebControls.CustomValidator cvSelectUser;
        protected global::Telerik.Web.UI.RadListBox lbxUsrFrom;
        protected global::Telerik.Web.UI.RadListBox lbxSlctUsr;
        protected global::System.Web.UI.WebControls.HiddenField hfData;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
