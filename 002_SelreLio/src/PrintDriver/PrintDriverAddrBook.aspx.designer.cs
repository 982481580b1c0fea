namespace SelreLio.PrintDriver
{
    public partial class PrintDriverAddrBook
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Telerik.Web.UI.RadStyleSheetManager RadStyleSheetManager1;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected global::Telerik.Web.UI.RadScriptBlock srcBlock;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSearch;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSelectAll;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnDeselectAll;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::Telerik.Web.UI.RadTreeView tvAddrBooks;
        protected global::System.Web.UI.WebControls.Label lblFilter;
        protected global::Telerik.Web.UI.RadTextBox txtFilter;
        protected global::SelreLio.Common.UserControl.FXGrid grdAddrBookContacts;
        protected global::System.Web.UI.WebControls.HiddenField hfSelectAll;
        protected global::System.Web.UI.WebControls.HiddenField hfSelectedNode;
        protected global::Telerik.Web.UI.RadAjaxManager AjaxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel AjaxLoadingPanel;
    }
}
