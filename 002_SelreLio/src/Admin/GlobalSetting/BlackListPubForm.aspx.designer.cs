using SelreLio.Common.UserControl;

namespace SelreLio.Admin.GlobalSetting
{
    public partial class BlackListPubForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmLBPubFrm;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSavenClose;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vsEntry;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgBL;
        protected global::System.Web.UI.WebControls.Label lblBLPub;
        protected global::System.Web.UI.WebControls.Label lblName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvName;
        protected global::Telerik.Web.UI.RadTextBox txtName;
        protected global::System.Web.UI.WebControls.Label lblCreator;
        protected global::Telerik.Web.UI.RadTextBox txtCreator;
        protected global::System.Web.UI.WebControls.Label lblDesc;
        protected global::Telerik.Web.UI.RadTextBox txtDesc;
        protected global::System.Web.UI.WebControls.Label lblActv;
        protected global::Telerik.Web.UI.RadComboBox ddlActv;
        protected global::System.Web.UI.WebControls.Label lblMsgType;
        protected global::Telerik.Web.UI.RadComboBox ddlMsgType;
        protected global::System.Web.UI.WebControls.Label lblEntries;
        protected global::System.Web.UI.WebControls.Label lblDialStr;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvDialStr;
        protected global::Telerik.Web.UI.RadTextBox txtDialStr;
        protected global::System.Web.UI.WebControls.CheckBox chkDialStr;
        protected global::Telerik.Web.UI.RadButton btnAdd;
        protected global::Telerik.Web.UI.RadButton btnUpd;
        protected global::Telerik.Web.UI.RadButton btnDel;
        protected global::System.Web.UI.WebControls.HiddenField hfBLpID;
        protected global::SelreLio.Common.UserControl.FXGrid grdBLPub;
        protected global::System.Web.UI.WebControls.HiddenField hfBLeID;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp2;
    }
}
