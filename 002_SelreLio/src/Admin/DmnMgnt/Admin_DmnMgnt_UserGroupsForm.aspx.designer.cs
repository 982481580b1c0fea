namespace SelreLio.Admin.DmnMgnt
{
    public partial class Admin_DmnMgnt_UserGroupsForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmUsrGrp;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadWindow winUsrGrp;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnNew;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRemove;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnMove;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Image imgDmn;
        protected global::System.Web.UI.WebControls.Label lblDomain;
        protected global::Telerik.Web.UI.RadComboBox ddlDomain;
        protected global::SelreLio.Common.UserControl.FXGrid grdUsrGrp;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
