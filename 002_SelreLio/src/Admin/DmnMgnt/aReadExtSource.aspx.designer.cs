namespace SelreLio.Admin.DmnMgnt
{
    public partial class aReadExtSource
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmRImptCnt;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::SelreLio.Common.UserControl.FXGrid grdResult;
    }
}
