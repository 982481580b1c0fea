namespace SelreLio.Admin.DmnMgnt
{
    public partial class aNewDomain
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmNewDmn;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgDmn;
        protected global::System.Web.UI.WebControls.Label lblCrDmn;
        protected global::System.Web.UI.WebControls.Label lblPDmn;
        protected global::Telerik.Web.UI.RadComboBox ddlPDmn;
        protected global::System.Web.UI.WebControls.Label lblDmnNm;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvFwdAddr;
        protected global::Telerik.Web.UI.RadTextBox txtDmnNm;
        protected global::System.Web.UI.WebControls.Label lblDmnDesc;
        protected global::Telerik.Web.UI.RadTextBox txtDmnDesc;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
