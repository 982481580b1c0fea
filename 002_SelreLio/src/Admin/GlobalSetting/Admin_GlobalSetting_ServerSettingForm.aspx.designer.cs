namespace SelreLio.Admin.GlobalSetting
{
    public partial class Admin_GlobalSetting_ServerSettingForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmSvrSett;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnHdrServerSett;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSaveAll;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Label lblDomain;
        protected global::Telerik.Web.UI.RadComboBox ddlDomain;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgNetwork;
        protected global::System.Web.UI.WebControls.Label lblNetIden;
        protected global::Telerik.Web.UI.RadButton btnKeepLocal;
        protected global::System.Web.UI.WebControls.Label lblServer;
        protected global::Telerik.Web.UI.RadTextBox txtServer;
        protected global::System.Web.UI.WebControls.CheckBox chkServer;
        protected global::System.Web.UI.WebControls.Label lblPort;
        protected global::Telerik.Web.UI.RadNumericTextBox txtPort;
        protected global::System.Web.UI.WebControls.CheckBox chkPort;
        protected global::System.Web.UI.WebControls.Label lblHttpMode;
        protected global::Telerik.Web.UI.RadComboBox ddlHttpMode;
        protected global::System.Web.UI.WebControls.CheckBox chkHttpMode;
        protected global::System.Web.UI.WebControls.Image imgNetwork2;
        protected global::System.Web.UI.WebControls.Label lblImgRdrSet;
        protected global::System.Web.UI.WebControls.Label lblEmlAttFormat;
        protected global::Telerik.Web.UI.RadComboBox ddlEmlAttFormat;
        protected global::System.Web.UI.WebControls.Label lblOutputFile;
        protected global::Telerik.Web.UI.RadComboBox ddlOutputFile;
        protected global::System.Web.UI.WebControls.CheckBox chkOutputFile;
        protected global::System.Web.UI.WebControls.Label lblPageType;
        protected global::Telerik.Web.UI.RadComboBox ddlPageType;
        protected global::System.Web.UI.WebControls.CheckBox chkPageType;
        protected global::System.Web.UI.WebControls.Label lblAllowOCR;
        protected global::Telerik.Web.UI.RadComboBox ddlAllowOCR;
        protected global::System.Web.UI.WebControls.CheckBox chkAllowOCR;
        protected global::System.Web.UI.WebControls.Label lblOCRLang;
        protected global::Telerik.Web.UI.RadComboBox ddlOcrLang;
        protected global::System.Web.UI.WebControls.CheckBox chkOCRLang;
        protected global::System.Web.UI.WebControls.Label lblSkipBlank;
        protected global::Telerik.Web.UI.RadComboBox ddlSkipBlank;
        protected global::System.Web.UI.WebControls.CheckBox chkSkipBlank;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
