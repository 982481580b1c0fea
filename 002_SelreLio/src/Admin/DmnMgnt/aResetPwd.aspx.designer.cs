namespace SelreLio.Admin.DmnMgnt
{
    public partial class aResetPwd
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmResetPwd;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgMSvr;
        protected global::System.Web.UI.WebControls.Label lblResetPwdHdr;
        protected global::System.Web.UI.WebControls.Label lblNewPwd;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvNewPwd;
        protected global::Telerik.Web.UI.RadTextBox txtNewPwd;
        protected global::System.Web.UI.WebControls.Label lblNewPwdCfm;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvNewPwdCfm;
        protected global::System.Web.UI.WebControls.CompareValidator cvNewPwd;
        protected global::Telerik.Web.UI.RadTextBox txtNewPwdCfm;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
    }
}
