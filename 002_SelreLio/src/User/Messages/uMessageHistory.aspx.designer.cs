namespace SelreLio.User.Messages
{
    public partial class uMessageHistory
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Telerik.Web.UI.RadStyleSheetManager RadStyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager;
        protected global::SelreLio.Common.UserControl.MessageHistory MessageHistory;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
