using SelreLio.Common.UserControl;
using WelsaRix.Web.Common.UserControl;

namespace SelreLio.PrintDriver
{
    public partial class PrintDriverUIBio
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Telerik.Web.UI.RadStyleSheetManager styleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager scriptmanager;
        protected global::Telerik.Web.UI.RadScriptBlock srcBlock;
        protected global::System.Web.UI.WebControls.Label lblUser;
        protected global::System.Web.UI.WebControls.Label lblUserValue;
        protected global::Telerik.Web.UI.RadToolBar toolbarMenu;
        protected global::System.Web.UI.WebControls.ValidationSummary vsSave;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Label lblSenderHeader;
        protected global::System.Web.UI.WebControls.Label lblSenderName;
        protected global::Telerik.Web.UI.RadTextBox txtSenderName;
        protected global::System.Web.UI.WebControls.Label lblSenderComp;
        protected global::Telerik.Web.UI.RadTextBox txtSenderComp;
        protected global::System.Web.UI.WebControls.Label lblMessageHeader;
        protected global::System.Web.UI.WebControls.Label lblMsgSubject;
        protected global::Telerik.Web.UI.RadTextBox txtSubject;
        protected global::System.Web.UI.WebControls.Label lblImgPreview;
        protected global::Telerik.Web.UI.RadAjaxPanel rapImage;
        protected global::System.Web.UI.WebControls.Image imgPreview;
        protected global::System.Web.UI.WebControls.Label lblMsgNote;
        protected global::Telerik.Web.UI.RadTextBox txtNote;
        protected global::System.Web.UI.WebControls.Label lblMsgBillingCode;
        protected global::Telerik.Web.UI.RadTextBox txtBillingCode;
        protected global::System.Web.UI.WebControls.Label lblMsgDelivery;
        protected global::Telerik.Web.UI.RadComboBox ddlDelivery;
        protected global::System.Web.UI.WebControls.Label lblMsgCoverPage;
        protected global::Telerik.Web.UI.RadComboBox ddlCoverPage;
        protected global::System.Web.UI.WebControls.Label lblMsgDocument;
        protected global::Telerik.Web.UI.RadComboBox ddlDocument;
        protected global::System.Web.UI.WebControls.Label lblRecipientHeader;
        protected global::Telerik.Web.UI.RadTabStrip tabRecipients;
        protected global::Telerik.Web.UI.RadMultiPage mpRecipients;
        protected global::Telerik.Web.UI.RadPageView pvGeneric;
        protected global::System.Web.UI.WebControls.Panel pnlTab;
        protected global::System.Web.UI.WebControls.Label lblRecpName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfValName;
        protected global::Telerik.Web.UI.RadTextBox txtRecpName;
        protected global::System.Web.UI.WebControls.Button btnAddRecp;
        protected global::System.Web.UI.WebControls.Label lblRecpComp;
        protected global::Telerik.Web.UI.RadTextBox txtRecpComp;
        protected global::System.Web.UI.WebControls.Label lblRecpFax;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfValFax;
        protected global::Telerik.Web.UI.RadTextBox txtRecpFax;
        protected global::System.Web.UI.WebControls.Label lblRecpNotify;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator revEmail;
        protected global::Telerik.Web.UI.RadTextBox txtRecpNotify;
        protected global::System.Web.UI.WebControls.Button btnPOPAddrBook;
        protected global::System.Web.UI.WebControls.ValidationSummary vsRecp;
        protected global::System.Web.UI.WebControls.Label lblTrackTitle;
        protected global::WelsaRix.Web.Common.UserControl.trackingKey tracking;
        protected global::System.Web.UI.WebControls.Panel pnlApprovalDesc;
        protected global::System.Web.UI.WebControls.Label lblApprovalRqrd;
        protected global::System.Web.UI.WebControls.Label lblApprovalDesc;
        protected global::Telerik.Web.UI.RadTextBox txtApprovalDesc;
        protected global::Telerik.Web.UI.RadPageView pvAddrBook;
        protected global::SelreLio.Common.UserControl.FXGrid grdRecipients;
        protected global::System.Web.UI.WebControls.HiddenField xuserid;
        protected global::System.Web.UI.WebControls.HiddenField hfWithPager;
        protected global::System.Web.UI.WebControls.HiddenField hfLang;
        protected global::System.Web.UI.WebControls.HiddenField hfPause;
        protected global::Telerik.Web.UI.RadAjaxManager AjaxManager;
        protected global::Telerik.Web.UI.RadWindowManager WindowManager;
        protected global::Telerik.Web.UI.RadWindow winAddrBook;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel AjaxLoadingPanel;
    }
}
