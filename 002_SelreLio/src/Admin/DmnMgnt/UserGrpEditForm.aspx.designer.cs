namespace SelreLio.Admin.DmnMgnt
{
    public partial class UserGrpEditForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmUsrGrpEdit;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSavenClose;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgDmn;
        protected global::System.Web.UI.WebControls.Label lblGrpInfo;
        protected global::System.Web.UI.WebControls.Label lblDomain;
        protected global::Telerik.Web.UI.RadComboBox ddlDomain;
        protected global::System.Web.UI.WebControls.Label lblGrpNm;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvGrpNm;
        protected global::Telerik.Web.UI.RadTextBox txtGrpNm;
        protected global::System.Web.UI.WebControls.Label lblDesc;
        protected global::Telerik.Web.UI.RadTextBox txtDesc;
        protected global::System.Web.UI.WebControls.Label lblUsrFrom;
        protected global::Telerik.Web.UI.RadComboBox ddlUsrFrom;
        protected global::System.Web.UI.WebControls.Label lblGrpMbr;
        protected global::Telerik.Web.UI.RadListBox lbxUsrFrom;
        protected global::Telerik.Web.UI.RadListBox lbxGrpMbr;
        protected global::System.Web.UI.WebControls.HiddenField hfUsrGrpID;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
