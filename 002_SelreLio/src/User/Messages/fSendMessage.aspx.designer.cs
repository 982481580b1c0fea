using WelsaRix.Web.Common.UserControl;
using SelreLio.Common.UserControl;

namespace SelreLio.User.Messages
{
    public partial class fSendMessage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Telerik.Web.UI.RadScriptBlock radScriptBlock;
        protected global::Telerik.Web.UI.RadScriptManager scriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSend;
        protected FXCNotification notification;
        protected global::Telerik.Web.UI.RadTabStrip tabSelect;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::Telerik.Web.UI.RadMultiPage mpContent;
        protected global::Telerik.Web.UI.RadPageView pvRecipient;
        protected global::System.Web.UI.WebControls.Label lblRecipientName;
        protected global::Telerik.Web.UI.RadTextBox txtRecipientName;
        protected global::Telerik.Web.UI.RadButton btnAddRecp;
        protected global::Telerik.Web.UI.RadButton btnAddressBook;
        protected global::System.Web.UI.WebControls.Label lblFaxNo;
        protected global::Telerik.Web.UI.RadTextBox txtFaxNo;
        protected global::System.Web.UI.WebControls.CheckBox chkHold;
        protected global::System.Web.UI.WebControls.Label lblCompany;
        protected global::Telerik.Web.UI.RadTextBox txtCompany;
        protected global::System.Web.UI.WebControls.CheckBox chkDelay;
        protected global::System.Web.UI.WebControls.CheckBox chkAddToAddrBk;
        protected global::Telerik.Web.UI.RadDateTimePicker dtpDelay;
        protected global::WelsaRix.Web.Common.UserControl.trackingKey tracking;
        protected global::System.Web.UI.WebControls.Label lblBillingCode;
        protected global::Telerik.Web.UI.RadTextBox txtBillingCode;
        protected global::System.Web.UI.WebControls.Label lblAddToAddrBk;
        protected global::Telerik.Web.UI.RadComboBox ddlAddToAddrBk;
        protected global::System.Web.UI.WebControls.Label lblSubject;
        protected global::Telerik.Web.UI.RadTextBox txtSubject;
        protected global::System.Web.UI.WebControls.Label lblNote;
        protected global::Telerik.Web.UI.RadTextBox txtNote;
        protected global::SelreLio.Common.UserControl.FXGrid grdRecp;
        protected global::Telerik.Web.UI.RadPageView pvAttachment;
        protected global::System.Web.UI.WebControls.Panel pnlTvDoc;
        protected global::Telerik.Web.UI.RadTreeView tvDoc;
        protected global::Telerik.Web.UI.RadToolTipManager ttmDoc;
        protected global::Telerik.Web.UI.RadButton btnAttachDoc;
        protected global::SelreLio.Common.UserControl.FXGrid grdDoc;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
        protected global::System.Web.UI.WebControls.Image imgAjax;
        protected global::Telerik.Web.UI.RadButton btnSend;
        protected global::Telerik.Web.UI.RadWindowManager winMgr;
        protected global::Telerik.Web.UI.RadWindow winAddrBook;
        protected global::Telerik.Web.UI.RadWindow winAttachDoc;
        protected global::System.Web.UI.WebControls.HiddenField hfMSS;
        protected global::System.Web.UI.WebControls.HiddenField hfMSF;
        protected global::System.Web.UI.WebControls.HiddenField hfMSB;
        protected global::System.Web.UI.WebControls.HiddenField hfRF;
    }
}
