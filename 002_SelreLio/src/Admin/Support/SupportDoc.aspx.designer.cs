namespace SelreLio.Admin.Support
{
    public partial class SupportDoc
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmSuppDoc;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::System.Web.UI.WebControls.Label lblSuppInfo;
        protected global::System.Web.UI.WebControls.Label lblSupport;
        protected global::System.Web.UI.WebControls.Label lblTicket;
        protected global::System.Web.UI.WebControls.Label lblAcct;
        protected global::System.Web.UI.WebControls.HyperLink hlFxcSuppSite;
    }
}
