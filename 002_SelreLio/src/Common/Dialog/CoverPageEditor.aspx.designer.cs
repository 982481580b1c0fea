namespace SelreLio.Common.Dialog
{
    public partial class CoverPageEditor
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmCvrPgEditor;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::Telerik.Web.UI.RadEditor editor;
        protected global::Telerik.Web.UI.RadAjaxManager AjaxManager;
    }
}
