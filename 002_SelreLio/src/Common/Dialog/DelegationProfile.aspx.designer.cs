namespace SelreLio.Common.Dialog
{
    public partial class DelegationProfile
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmDelgProfile;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSaveNClose;
        protected global::Telerik.Web.UI.RadToolBarButton s1;
        protected global::Telerik.Web.UI.RadToolBarButton btnAddDelg;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.HiddenField hfProfileID;
        protected global::Telerik.Web.UI.RadTextBox txtName;
        protected global::Telerik.Web.UI.RadTextBox txtDesc;
        protected global::Telerik.Web.UI.RadComboBox ddlSend;
        protected global::Telerik.Web.UI.RadComboBox ddlMove2Trash;
        protected global::Telerik.Web.UI.RadComboBox ddlFwd2Usr;
        protected global::Telerik.Web.UI.RadComboBox ddlFwd2Fax;
        protected global::Telerik.Web.UI.RadComboBox ddlPrint;
        protected global::Telerik.Web.UI.RadComboBox ddlResend;
        protected global::Telerik.Web.UI.RadComboBox ddlRetry;
        protected global::Telerik.Web.UI.RadComboBox ddlAssign;
        protected global::Telerik.Web.UI.RadComboBox ddlDelete;
        protected global::Telerik.Web.UI.RadComboBox ddlApproval;
        protected global::Telerik.Web.UI.RadComboBox ddlTracking;
        protected global::Telerik.Web.UI.RadComboBox ddlPF;
        protected global::SelreLio.Common.UserControl.FXGrid grdDelegatee;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
    }
}
