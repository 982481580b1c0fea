namespace SelreLio.Admin.Utilities
{
    public partial class areports
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frm;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::System.Web.UI.WebControls.Label activity;
        protected global::System.Web.UI.WebControls.Label report;
        protected global::System.Web.UI.WebControls.Label ten;
        protected global::Telerik.Web.UI.RadWindow winReport;
    }
}
