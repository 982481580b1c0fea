namespace SelreLio.User.Setting
{
    public partial class uRouteSetting
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmRouteSett;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected FXCNotification notification;
        protected global::SelreLio.Common.UserControl.FXGrid grdRtSett;
    }
}
