namespace SelreLio.Common.Dialog
{
    public partial class Delegatee
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmDelegatee;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnAssign;
        protected global::Telerik.Web.UI.RadToolBarButton s1;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSearch;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnReset;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Panel pnlDomain;
        protected global::Telerik.Web.UI.RadTreeView tvDomain;
        protected global::SelreLio.Common.UserControl.FXGrid grdUsr;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
    }
}
