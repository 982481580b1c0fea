using SelreLio.Common.UserControl;

namespace SelreLio.Admin.GlobalSetting
{
    public partial class EmailMappingSetting
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmEmlMapSett;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadCodeBlock CodeBlock;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSavenClose;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgMSvr;
        protected global::System.Web.UI.WebControls.Label lblEmlIntgSet;
        protected global::System.Web.UI.WebControls.Label lblExtDomain;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvExtDomain;
        protected global::Telerik.Web.UI.RadTextBox txtExtDomain;
        protected global::System.Web.UI.WebControls.Label lblDomain;
        protected global::Telerik.Web.UI.RadComboBox ddlDomain;
        protected global::System.Web.UI.WebControls.Label lblMapUsrSub;
        protected global::Telerik.Web.UI.RadComboBox ddlMapUsrSub;
        protected global::System.Web.UI.WebControls.Label lblAnon;
        protected global::Telerik.Web.UI.RadComboBox ddlAnon;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow rowAnonymous;
        protected global::System.Web.UI.WebControls.Label lblAssignAnon;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvAssignAnon;
        protected global::Telerik.Web.UI.RadTextBox txtAssignAnon;
        protected global::System.Web.UI.WebControls.Label lblActvMapping;
        protected global::Telerik.Web.UI.RadComboBox ddlActvMapping;
        protected global::System.Web.UI.WebControls.HiddenField hfAssignAnonID;
        protected global::System.Web.UI.WebControls.HiddenField hfMapID;
        protected global::Telerik.Web.UI.RadWindow winEmlMapSet;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
    }
}
