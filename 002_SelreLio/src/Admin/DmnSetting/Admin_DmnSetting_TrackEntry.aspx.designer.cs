namespace SelreLio.Admin.DmnSetting
{
    public partial class Admin_DmnSetting_TrackEntry
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmTrackEntry;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSaveNClose;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgKey;
        protected global::System.Web.UI.WebControls.Label lblTrackDictEntry;
        protected global::System.Web.UI.WebControls.Label lblEntryNm;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvEntryNm;
        protected global::Telerik.Web.UI.RadTextBox txtEntryNm;
        protected global::System.Web.UI.WebControls.Label lblEntryType;
        protected global::Telerik.Web.UI.RadComboBox ddlEntryType;
        protected global::System.Web.UI.WebControls.Label lblEntryVal;
        protected global::Telerik.Web.UI.RadTextBox txtEntryVal;
        protected global::System.Web.UI.WebControls.Label lblAutoNum;
        protected global::Telerik.Web.UI.RadNumericTextBox txtAutoNum;
        protected global::System.Web.UI.WebControls.Label lblIncrementBy;
        protected global::Telerik.Web.UI.RadNumericTextBox txtIncrementBy;
        protected global::System.Web.UI.WebControls.HiddenField hfEntryID;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
