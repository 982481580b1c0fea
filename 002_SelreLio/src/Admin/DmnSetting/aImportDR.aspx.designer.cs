using SelreLio.Common;

namespace SelreLio.Admin.DmnSetting
{
    public partial class aImportDR
    {
        protected FXCNotification notification;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
    }
}
