using SelreLio.Common.UserControl;

namespace SelreLio.Admin.GlobalSetting
{
    public partial class DocStoreForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmDocStoreFrm;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSavenClose;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgServer;
        protected global::System.Web.UI.WebControls.Label lblDocStoreSett;
        protected global::System.Web.UI.WebControls.Label lblName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvName;
        protected global::Telerik.Web.UI.RadTextBox txtName;
        protected global::System.Web.UI.WebControls.Label lblLabel;
        protected global::Telerik.Web.UI.RadTextBox txtLabel;
        protected global::System.Web.UI.WebControls.Label lblDesc;
        protected global::Telerik.Web.UI.RadTextBox txtDesc;
        protected global::System.Web.UI.WebControls.Label lblRootPath;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvRootPath;
        protected global::Telerik.Web.UI.RadTextBox txtRootPath;
        protected global::System.Web.UI.WebControls.Label lblAddrMask;
        protected global::Telerik.Web.UI.RadTextBox txtAddrMask;
        protected global::System.Web.UI.WebControls.Label lblUsrName;
        protected global::Telerik.Web.UI.RadTextBox txtUsrName;
        protected global::System.Web.UI.WebControls.Label lblPwd;
        protected global::Telerik.Web.UI.RadTextBox txtPwd;
        protected global::System.Web.UI.WebControls.Label lblEncrypt;
        protected global::Telerik.Web.UI.RadComboBox ddlEncrypt;
        protected global::System.Web.UI.WebControls.HiddenField hfPwd;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
