namespace SelreLio.Admin.GlobalSetting
{
    public partial class aOBRRAttemptForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmOBAttmptFrm;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgMSvr;
        protected global::System.Web.UI.WebControls.Label lblAltNRS;
        protected global::System.Web.UI.WebControls.Label lblServerType;
        protected global::Telerik.Web.UI.RadComboBox ddlServerType;
        protected global::System.Web.UI.WebControls.Label lblFaxServer;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvFaxServer;
        protected global::Telerik.Web.UI.RadTextBox txtFaxServer;
        protected global::System.Web.UI.WebControls.Label lblRmtUsrNm;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvRmtUsrNm;
        protected global::Telerik.Web.UI.RadTextBox txtRmtUsrNm;
        protected global::System.Web.UI.WebControls.Label lblRmtUsrPwd;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvRmtUsrPwd;
        protected global::Telerik.Web.UI.RadTextBox txtRmtUsrPwd;
        protected global::System.Web.UI.WebControls.Label lblRmtUsrNm2;
        protected global::Telerik.Web.UI.RadTextBox txtRmtUsrNm2;
        protected global::System.Web.UI.WebControls.Label lblRmtUsrPwd2;
        protected global::Telerik.Web.UI.RadTextBox txtRmtUsrPwd2;
        protected global::System.Web.UI.WebControls.Label lblFaxAgent;
        protected global::Telerik.Web.UI.RadComboBox ddlFaxAgent;
        protected global::System.Web.UI.WebControls.Label lblAssignMethod;
        protected global::Telerik.Web.UI.RadComboBox ddlAssignMethod;
        protected global::System.Web.UI.WebControls.Label lblPortNum;
        protected global::Telerik.Web.UI.RadComboBox ddlPortNum;
        protected global::System.Web.UI.WebControls.Label lblPortGrp;
        protected global::Telerik.Web.UI.RadComboBox ddlPortGrp;
        protected global::System.Web.UI.WebControls.Label lblActv;
        protected global::Telerik.Web.UI.RadComboBox ddlActv;
        protected global::System.Web.UI.WebControls.HiddenField hfPwd1;
        protected global::System.Web.UI.WebControls.HiddenField hfPwd2;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
        protected global::System.Web.UI.WebControls.HiddenField hfOBRRAttemptFrm;
    }
}
