namespace SelreLio.Admin.Utilities
{
    public partial class Admin_Utilities_ImportContacts
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmImptCnt;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnImport;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgDmn;
        protected global::System.Web.UI.WebControls.Label lblImptSpec;
        protected global::System.Web.UI.WebControls.Label lblFxcUsr;
        protected global::System.Web.UI.WebControls.CustomValidator cvFxcUsr;
        protected global::Telerik.Web.UI.RadTextBox txtFxcUsr;
        protected global::System.Web.UI.WebControls.Label lblImportFile;
        protected global::System.Web.UI.WebControls.CustomValidator cvImportFile;
        protected global::System.Web.UI.WebControls.FileUpload fuImportFile;
        protected global::System.Web.UI.WebControls.Label lblHdrFormat;
        protected global::Telerik.Web.UI.RadComboBox ddlHdrFormat;
        protected global::System.Web.UI.WebControls.Label lblCtrlFile;
        protected global::System.Web.UI.WebControls.CustomValidator cvCtrlFile;
        protected global::System.Web.UI.WebControls.FileUpload fuCtrlFile;
        protected global::System.Web.UI.WebControls.Label lblFileType;
        protected global::Telerik.Web.UI.RadComboBox ddlFileType;
        protected global::System.Web.UI.WebControls.Label lblHasHdr;
        protected global::Telerik.Web.UI.RadComboBox ddlHasHdr;
        protected global::System.Web.UI.WebControls.Label lblDeliFormat;
        protected global::Telerik.Web.UI.RadComboBox ddlDeliFormat;
        protected global::System.Web.UI.WebControls.Label lblCustFormat;
        protected global::Telerik.Web.UI.RadTextBox txtCustFormat;
        protected global::System.Web.UI.WebControls.Label lblTblNm;
        protected global::Telerik.Web.UI.RadTextBox txtTblNm;
        protected global::System.Web.UI.WebControls.Image imgDeftSett;
        protected global::System.Web.UI.WebControls.Label lblDeftSett;
        protected global::System.Web.UI.WebControls.Label lblAddrBook;
        protected global::Telerik.Web.UI.RadComboBox ddlAddrBook;
        protected global::System.Web.UI.WebControls.Label lblContactGrp;
        protected global::Telerik.Web.UI.RadComboBox ddlContactGrp;
        protected global::System.Web.UI.WebControls.Label lblCntGrpDesc;
        protected global::Telerik.Web.UI.RadTextBox txtCntGrpDesc;
        protected global::System.Web.UI.WebControls.Label lblCntGrpViewOnly;
        protected global::Telerik.Web.UI.RadComboBox ddlCntGrpViewOnly;
        protected global::System.Web.UI.WebControls.Label lblAttFormat;
        protected global::Telerik.Web.UI.RadComboBox ddlAttFormat;
        protected global::System.Web.UI.WebControls.Label lblPrefAddrType;
        protected global::Telerik.Web.UI.RadComboBox ddlPrefAddrType;
        protected global::System.Web.UI.WebControls.Label lblVisibility;
        protected global::Telerik.Web.UI.RadComboBox ddlVisibility;
        protected global::System.Web.UI.WebControls.CheckBox chkMSS;
        protected global::System.Web.UI.WebControls.CheckBox chkMSF;
        protected global::System.Web.UI.WebControls.HiddenField hfFxcUsr;
        protected global::Telerik.Web.UI.RadWindowManager winMgr;
        protected global::Telerik.Web.UI.RadWindow winUserSelection;
        protected global::Telerik.Web.UI.RadWindow winResult;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
