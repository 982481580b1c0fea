using SelreLio.Common.UserControl;

namespace SelreLio.User.Documents
{
    public partial class UploadDocument
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmUplDoc;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnCPE;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgDoc;
        protected global::System.Web.UI.WebControls.Label lblCrDoc;
        protected global::System.Web.UI.WebControls.Label lblName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvName;
        protected global::Telerik.Web.UI.RadTextBox txtName;
        protected global::System.Web.UI.WebControls.Label lblType;
        protected global::Telerik.Web.UI.RadComboBox ddlType;
        protected global::System.Web.UI.WebControls.Label lblFolder;
        protected global::Telerik.Web.UI.RadComboBox ddlFolder;
        protected global::System.Web.UI.WebControls.Label lblVisibility;
        protected global::Telerik.Web.UI.RadComboBox ddlVisibility;
        protected global::System.Web.UI.WebControls.Label lblDesc;
        protected global::Telerik.Web.UI.RadTextBox txtDesc;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow upload;
        protected global::System.Web.UI.WebControls.Label lblUplFl;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvUplFl;
        protected global::System.Web.UI.WebControls.FileUpload upUplFl;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadWindowManager winMgr;
        protected global::Telerik.Web.UI.RadWindow winCP;
    }
}
