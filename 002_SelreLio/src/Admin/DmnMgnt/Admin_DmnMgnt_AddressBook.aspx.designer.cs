using Telerik.Web.UI;

namespace SelreLio.Admin.DmnMgnt
{
    public partial class Admin_DmnMgnt_AddressBook
    {
        protected System.Web.UI.HtmlControls.HtmlForm frmAddrBook;
        protected RadScriptBlock sb;
        protected RadScriptManager ScriptManager;
        protected RadStyleSheetManager StyleSheetManager;
        protected RadToolBar tlbMenu;
        protected RadToolBarButton tlbbtnNew;
        protected RadToolBarButton tlbbtnRemove;
        protected RadToolBarButton tlbbtnMove;
        protected RadToolBarButton tlbbtnRefresh;
        protected System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected System.Web.UI.WebControls.Label lblDomain;
        protected RadComboBox ddlDomain;
        protected SelreLio.Common.UserControl.FXGrid grdAddrBook;
        protected RadAjaxManager ajxManager;
        protected RadAjaxLoadingPanel alp;
    }
}
