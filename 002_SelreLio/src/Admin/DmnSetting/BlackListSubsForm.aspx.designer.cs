using SelreLio.Common.UserControl;

namespace SelreLio.Admin.DmnSetting
{
    public partial class BlackListSubsForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmBLSubFrm;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSavenClose;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::Telerik.Web.UI.RadTreeView tvDomain;
        protected global::Telerik.Web.UI.RadTextBox txtSrchUsr;
        protected global::System.Web.UI.WebControls.ImageButton btnSearchUsr;
        protected global::SelreLio.Common.UserControl.FXGrid grdBLSub;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
