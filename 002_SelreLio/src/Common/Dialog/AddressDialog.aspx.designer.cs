namespace SelreLio.Common.Dialog
{
    public partial class AddressDialog
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmAddrDialog;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSaveNew;
        protected global::Telerik.Web.UI.RadToolBarButton s1;
        protected global::Telerik.Web.UI.RadToolBarButton tlbBtnSavenClose;
        protected global::Telerik.Web.UI.RadToolBarButton s3;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton s2;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Label lblAddrHdr;
        protected global::System.Web.UI.WebControls.Label lblAddrType;
        protected global::Telerik.Web.UI.RadComboBox ddlAddrType;
        protected global::System.Web.UI.WebControls.Label lblAddr;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvAddr;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator revAddr;
        protected global::Telerik.Web.UI.RadTextBox txtAddr;
        protected global::System.Web.UI.WebControls.Label lblNumber;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvTelco;
        protected global::Telerik.Web.UI.RadTextBox txtTelco;
        protected global::System.Web.UI.WebControls.Label lblSvr;
        protected global::Telerik.Web.UI.RadTextBox txtSvr;
        protected global::System.Web.UI.WebControls.Label lblPath;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvPath;
        protected global::Telerik.Web.UI.RadTextBox txtPath;
        protected global::System.Web.UI.WebControls.Label lblLogon;
        protected global::System.Web.UI.WebControls.Label lblUid;
        protected global::Telerik.Web.UI.RadTextBox txtUid;
        protected global::System.Web.UI.WebControls.Label lblPwd;
        protected global::Telerik.Web.UI.RadTextBox txtPwd;
        protected global::System.Web.UI.WebControls.HiddenField hfPwd;
        protected global::System.Web.UI.WebControls.Label lblFormat;
        protected global::Telerik.Web.UI.RadComboBox ddlFormat;
        protected global::System.Web.UI.WebControls.Label lblPrinter;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvPrinter;
        protected global::Telerik.Web.UI.RadComboBox ddlPrinter;
        protected global::System.Web.UI.WebControls.CheckBox chkRecvNoti;
        protected global::System.Web.UI.WebControls.CheckBox chkSndNoti;
        protected global::System.Web.UI.WebControls.HiddenField hfAddrID;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
    }
}
