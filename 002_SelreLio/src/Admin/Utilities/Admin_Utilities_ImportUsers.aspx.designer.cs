namespace SelreLio.Admin.Utilities
{
    public partial class Admin_Utilities_ImportUsers
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmImptUsr;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnImport;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgDmn;
        protected global::System.Web.UI.WebControls.Label lblImportSpec;
        protected global::System.Web.UI.WebControls.Label lblDomain;
        protected global::Telerik.Web.UI.RadComboBox ddlDomain;
        protected global::System.Web.UI.WebControls.Label lblImptFile;
        protected global::System.Web.UI.WebControls.CustomValidator cvImptFile;
        protected global::System.Web.UI.WebControls.FileUpload fuImptFile;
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
        protected global::System.Web.UI.WebControls.Label lblCustDeliFormat;
        protected global::Telerik.Web.UI.RadTextBox txtCustDeliFormat;
        protected global::System.Web.UI.WebControls.Label lblTblNm;
        protected global::Telerik.Web.UI.RadTextBox txtTblNm;
        protected global::System.Web.UI.WebControls.Image imgDefSett;
        protected global::System.Web.UI.WebControls.Label lblDeftSett;
        protected global::System.Web.UI.WebControls.Label lblUsrPwd;
        protected global::System.Web.UI.WebControls.CustomValidator cvUsrPwd;
        protected global::Telerik.Web.UI.RadTextBox txtUsrPwd;
        protected global::System.Web.UI.WebControls.Label lblUsrRole;
        protected global::Telerik.Web.UI.RadComboBox ddlUsrRole;
        protected global::System.Web.UI.WebControls.Label lblFAFormat;
        protected global::Telerik.Web.UI.RadComboBox ddlFAFormat;
        protected global::System.Web.UI.WebControls.Label lblPrefAddrType;
        protected global::Telerik.Web.UI.RadComboBox ddlPrefAddrType;
        protected global::System.Web.UI.WebControls.Label lblNOR;
        protected global::Telerik.Web.UI.RadComboBox ddlNOR;
        protected global::System.Web.UI.WebControls.Label lblNOS;
        protected global::Telerik.Web.UI.RadComboBox ddlNOS;
        protected global::System.Web.UI.WebControls.Label lblExtAuth;
        protected global::Telerik.Web.UI.RadComboBox ddlExtAuth;
        protected global::System.Web.UI.WebControls.Label lblRouteField;
        protected global::Telerik.Web.UI.RadComboBox ddlRouteField;
        protected global::System.Web.UI.WebControls.Label lblRoutePriority;
        protected global::Telerik.Web.UI.RadNumericTextBox txtRoutePriority;
        protected global::System.Web.UI.WebControls.Label lblPreAppendRoute;
        protected global::Telerik.Web.UI.RadTextBox txtPreAppendRoute;
        protected global::System.Web.UI.WebControls.Label lblRouteLen;
        protected global::Telerik.Web.UI.RadNumericTextBox txtRouteLen;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
        protected global::Telerik.Web.UI.RadWindow winResult;
    }
}
