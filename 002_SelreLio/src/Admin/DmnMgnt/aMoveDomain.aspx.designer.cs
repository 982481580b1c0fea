namespace SelreLio.Admin.DmnMgnt
{
    public partial class aMoveDomain
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm frmNewDmn;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgDmn;
        protected global::System.Web.UI.WebControls.Label lblMvDmn;
        protected global::System.Web.UI.WebControls.Label lblDmnNm;
        protected global::Telerik.Web.UI.RadTextBox txtDmnNm;
        protected global::System.Web.UI.WebControls.Label lblCPDmn;
        protected global::Telerik.Web.UI.RadTextBox txtCPDmn;
        protected global::System.Web.UI.WebControls.Label lblNPDmn;
        protected global::Telerik.Web.UI.RadComboBox ddlNPDmn;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
