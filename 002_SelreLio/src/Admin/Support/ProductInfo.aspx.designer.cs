namespace SelreLio.Admin.Support
{
    public partial class ProductInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmProdInfo;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadScriptBlock radScriptBlock;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbBtnClipboard;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected global::FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgProdInfo;
        protected global::System.Web.UI.WebControls.Label lblProdInfo;
        protected global::System.Web.UI.WebControls.Label lblFxcWebClient;
        protected global::Telerik.Web.UI.RadTextBox txtFxcWebClient;
        protected global::System.Web.UI.WebControls.Label lblDBVersion;
        protected global::Telerik.Web.UI.RadTextBox txtDBVersion;
        protected global::System.Web.UI.WebControls.Label lblFXCBPVersion;
        protected global::Telerik.Web.UI.RadTextBox txtFXCBPVersion;
        protected global::System.Web.UI.WebControls.Label lblFXCBLVersion;
        protected global::Telerik.Web.UI.RadTextBox txtFXCBLVersion;
        protected global::System.Web.UI.WebControls.Label lblDBAVersion;
        protected global::Telerik.Web.UI.RadTextBox txtDBAVersion;
        protected global::System.Web.UI.WebControls.Label lblImgVersion;
        protected global::Telerik.Web.UI.RadTextBox txtImgVersion;
        protected global::System.Web.UI.WebControls.Label lblDocFacVersion;
        protected global::Telerik.Web.UI.RadTextBox txtDocFacVersion;
        protected global::System.Web.UI.WebControls.HiddenField hfClipboard;
    }
}
