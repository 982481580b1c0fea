namespace SelreLio.User.Messages
{
    public partial class uImportCSVBroadcast
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmImportCSVBroadcast;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadScriptManager scriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnImport;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Label lblFormat;
        protected global::Telerik.Web.UI.RadComboBox ddlFormat;
        protected global::Telerik.Web.UI.RadTextBox txtCustom;
        protected global::Telerik.Web.UI.RadUpload upImport;
        protected global::System.Web.UI.WebControls.CustomValidator cvRequired;
        protected global::Telerik.Web.UI.RadAjaxManager ajxMgr;
    }
}
