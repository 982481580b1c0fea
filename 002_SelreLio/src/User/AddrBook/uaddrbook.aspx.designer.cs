using SelreLio.Common.UserControl;

namespace SelreLio.User.AddrBook
{
    public partial class uaddrbook
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm frmUsrAddrBook;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadWindowManager winMgr;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarDropDown tlbddlNew;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnContact;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnGroup;
        protected global::Telerik.Web.UI.RadToolBarButton tlbddlNewSep;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnImport;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnImportSep;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnEdit;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnEditSep;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnDelete;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnDeleteSep;
        protected global::Telerik.Web.UI.RadToolBarDropDown tlbbtnMove;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnMoveSep;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSearch;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Label lblFilter;
        protected global::Telerik.Web.UI.RadTextBox txtFilter;
        protected FXGrid grdAddrBk;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgLoad;
    }
}
