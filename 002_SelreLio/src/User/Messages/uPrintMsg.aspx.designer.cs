
namespace SelreLio.User.Messages
{
    public partial class uPrintMsg
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmPrintMsg;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnPrint;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Label lblNetPrinter;
        protected global::Telerik.Web.UI.RadComboBox ddlNetPrinter;
        protected global::System.Web.UI.WebControls.Label lblPaperSize;
        protected global::Telerik.Web.UI.RadComboBox ddlPaperSize;
        protected global::System.Web.UI.WebControls.Label lblBannerPg;
        protected global::Telerik.Web.UI.RadComboBox ddlBannerPg;
        protected global::System.Web.UI.WebControls.HiddenField hfData;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
