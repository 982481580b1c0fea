namespace SelreLio.User.Setting
{
    public partial class User_Settings_UserProfile
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmUsrProf;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Label lblUsrNm;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvUsrNm;
        protected global::Telerik.Web.UI.RadTextBox txtUsrNm;
        protected global::System.Web.UI.WebControls.Label lblDispNm;
        protected global::Telerik.Web.UI.RadTextBox txtDispNm;
        protected global::System.Web.UI.WebControls.Label lblFirstNm;
        protected global::Telerik.Web.UI.RadTextBox txtFirstNm;
        protected global::System.Web.UI.WebControls.Label lblMidNm;
        protected global::Telerik.Web.UI.RadTextBox txtMidNm;
        protected global::System.Web.UI.WebControls.Label lblLastNm;
        protected global::Telerik.Web.UI.RadTextBox txtLastNm;
        protected global::System.Web.UI.WebControls.Label lblPrefAddrType;
        protected global::Telerik.Web.UI.RadComboBox ddlPrefAddrType;
        protected global::System.Web.UI.WebControls.Image imgUsrPref;
        protected global::System.Web.UI.WebControls.Label lblAddr;
        protected global::System.Web.UI.WebControls.Button btnAddAddress;
        protected global::SelreLio.Common.UserControl.FXGrid grdAddr;
        protected global::System.Web.UI.WebControls.CheckBox chkNOR;
        protected global::System.Web.UI.WebControls.CheckBox chkNOS;
        protected global::System.Web.UI.WebControls.CheckBox chkPrimary;
        protected global::System.Web.UI.WebControls.Label lblNoRecords;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp2;
        protected global::Telerik.Web.UI.RadWindow winAddress;
    }
}
