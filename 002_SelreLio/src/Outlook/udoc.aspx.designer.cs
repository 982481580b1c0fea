using SelreLio.Common.UserControl;

namespace SelreLio.Outlook
{
    public partial class udoc
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmUsrDoc;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnFolderName;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnNew;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnNewSep;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnDelete;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnDeleteSep;
        protected global::Telerik.Web.UI.RadToolBarDropDown tlbddlMove;
        protected global::Telerik.Web.UI.RadToolBarButton tlbddlMoveSep;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSearch;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCLabel labeling;
        protected global::SelreLio.Common.UserControl.FXGrid grdDoc;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadWindowManager winMgr;
        protected global::Telerik.Web.UI.RadWindow winDoc;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
        protected global::System.Web.UI.WebControls.HiddenField hfDocFolderID;
    }
}
