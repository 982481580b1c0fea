namespace SelreLio.Admin.Utilities
{
    public partial class aResultImportUser
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmRImptUsr;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::SelreLio.Common.UserControl.FXGrid grdResult;
    }
}
