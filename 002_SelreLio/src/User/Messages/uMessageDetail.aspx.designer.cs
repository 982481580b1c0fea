namespace SelreLio.User.Messages
{
    public partial class uMessageDetail
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmMsgDetail;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::System.Web.UI.WebControls.Panel panelContent;
        protected global::WelsaRix.Web.Common.UserControl.TransactDetail TransactDetail;
        protected global::WelsaRix.Web.Common.UserControl.TransmitDetail TransmitDetail;
        protected global::WelsaRix.Web.Common.UserControl.MessageDetail MessageDetail;
    }
}
