namespace SelreLio.Admin.Services
{
    public partial class EditPortConfig
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmEditPortConfig;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::System.Web.UI.WebControls.HiddenField hideModule;
        protected global::System.Web.UI.WebControls.HiddenField hideAgent;
        protected global::System.Web.UI.WebControls.HiddenField hidePort;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSaveAll;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Label lblPortConfig;
        protected global::System.Web.UI.WebControls.Label lblAnsRing;
        protected global::Telerik.Web.UI.RadNumericTextBox txtAnsRing;
        protected global::System.Web.UI.WebControls.Label lblDialTmOut;
        protected global::Telerik.Web.UI.RadNumericTextBox txtDialTmOut;
        protected global::System.Web.UI.WebControls.Label lblLclCSID;
        protected global::Telerik.Web.UI.RadTextBox txtLclCSID;
        protected global::System.Web.UI.WebControls.Label lblTDDigit;
        protected global::Telerik.Web.UI.RadNumericTextBox txtTDDigit;
        protected global::System.Web.UI.WebControls.Label lblTWTmout;
        protected global::Telerik.Web.UI.RadNumericTextBox txtTWTmout;
        protected global::System.Web.UI.WebControls.Label lblGType;
        protected global::Telerik.Web.UI.RadComboBox ddlGType;
        protected global::System.Web.UI.WebControls.Label lblGWavFile;
        protected global::Telerik.Web.UI.RadTextBox txtGWavFile;
        protected global::System.Web.UI.WebControls.Label lblHdrStyle;
        protected global::Telerik.Web.UI.RadComboBox ddlHdrStyle;
        protected global::System.Web.UI.WebControls.Label lblCustFxHdr;
        protected global::Telerik.Web.UI.RadTextBox txtCustFxHdr;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
