namespace SelreLio.User.Setting
{
    public partial class User_Settings_ManagePassword
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmUsrMngPwd;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Label lblCurrentPwd;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvCurrentPwd;
        protected global::Telerik.Web.UI.RadTextBox txtCurrentPwd;
        protected global::System.Web.UI.WebControls.Label lblNewPwd;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvNewPwd;
        protected global::System.Web.UI.WebControls.CompareValidator cvNewPwd;
        protected global::Telerik.Web.UI.RadTextBox txtNewPwd;
        protected global::System.Web.UI.WebControls.Label lblConfirmNewPwd;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvConfirmNewPwd;
        protected global::Telerik.Web.UI.RadTextBox txtConfirmNewPwd;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgAjax;
    }
}
