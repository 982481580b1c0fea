namespace SelreLio.Admin.Support
{
    public partial class Licensing
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmLNR;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tldMenu;
        protected global::FXCNotification notification;
        protected global::System.Web.UI.WebControls.Image imgLicense;
        protected global::System.Web.UI.WebControls.Label lblInstlInfo;
        protected global::System.Web.UI.WebControls.Image imgLicense2;
        protected global::System.Web.UI.WebControls.Label lblModuleInfo;
        protected global::System.Web.UI.WebControls.Label lblSrlType;
        protected global::Telerik.Web.UI.RadTextBox txtSrlType;
        protected global::System.Web.UI.WebControls.Label lblFxcGW;
        protected global::System.Web.UI.WebControls.Image imgFxcGW;
        protected global::System.Web.UI.WebControls.Label lblSrlNm;
        protected global::Telerik.Web.UI.RadTextBox txtSrlNm;
        protected global::System.Web.UI.WebControls.Label lblFxcBC;
        protected global::System.Web.UI.WebControls.Image imgFxcBC;
        protected global::System.Web.UI.WebControls.Label lblInstlDt;
        protected global::Telerik.Web.UI.RadTextBox txtInstlDt;
        protected global::System.Web.UI.WebControls.Label lblFxcMFP;
        protected global::System.Web.UI.WebControls.Image imgFxcMFP;
        protected global::System.Web.UI.WebControls.Label lblSrlCode;
        protected global::Telerik.Web.UI.RadTextBox txtSrlCode;
        protected global::System.Web.UI.WebControls.Image imgLicense3;
        protected global::System.Web.UI.WebControls.Label lblFADetail;
        protected global::SelreLio.Common.UserControl.FXGrid grdLNR;
    }
}
