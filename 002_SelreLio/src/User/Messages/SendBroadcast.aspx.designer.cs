namespace SelreLio.User.Messages
{
    public partial class SendBroadcast
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmUsrBroadcast;
        protected global::Telerik.Web.UI.RadScriptBlock sb;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSend;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected global::FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Label lblMsgInfo;
        protected global::System.Web.UI.WebControls.Label lblSdrNm;
        protected global::Telerik.Web.UI.RadTextBox txtSdrNm;
        protected global::System.Web.UI.WebControls.Label lblSdrComp;
        protected global::Telerik.Web.UI.RadTextBox txtSdrComp;
        protected global::System.Web.UI.WebControls.Label lblSubj;
        protected global::Telerik.Web.UI.RadTextBox txtSubj;
        protected global::System.Web.UI.WebControls.Label lblNote;
        protected global::Telerik.Web.UI.RadTextBox txtNote;
        protected global::System.Web.UI.WebControls.Label lblPriority;
        protected global::Telerik.Web.UI.RadComboBox ddlPriority;
        protected global::System.Web.UI.WebControls.Label lblMsgOpt;
        protected global::System.Web.UI.WebControls.Label lblSchdDly;
        protected global::Telerik.Web.UI.RadDateTimePicker tpSchdDly;
        protected global::System.Web.UI.WebControls.Label lblBillCode;
        protected global::Telerik.Web.UI.RadTextBox txtBillCode;
        protected global::System.Web.UI.WebControls.CheckBox chkNOS;
        protected global::System.Web.UI.WebControls.CheckBox chkNOF;
        protected global::System.Web.UI.WebControls.CheckBox chkBatch;
        protected global::System.Web.UI.WebControls.Label lblTrackTitle;
        protected global::WelsaRix.Web.Common.UserControl.trackingKey tracking;
        protected global::System.Web.UI.WebControls.Label lblDoc;
        protected global::Telerik.Web.UI.RadButton btnRemove;
        protected global::Telerik.Web.UI.RadListBox lstDocuments;
        protected global::System.Web.UI.WebControls.Label lblCvrPg;
        protected global::Telerik.Web.UI.RadComboBox ddlCvrPg;
        protected global::Telerik.Web.UI.RadButton btnAddCvrPg;
        protected global::System.Web.UI.WebControls.Label lblSvrDoc;
        protected global::Telerik.Web.UI.RadComboBox ddlSvrDoc;
        protected global::Telerik.Web.UI.RadButton btnAddSvrDoc;
        protected global::System.Web.UI.WebControls.Label lblAttch;
        protected global::System.Web.UI.WebControls.Panel pnlAttch;
        protected global::Telerik.Web.UI.RadUpload upAttchDoc;
        protected global::System.Web.UI.WebControls.Label lblRcpt;
        protected global::System.Web.UI.WebControls.Label lblCnt;
        protected global::Telerik.Web.UI.RadComboBox ddlCnt;
        protected global::Telerik.Web.UI.RadButton btnRetrieveCntList;
        protected global::System.Web.UI.WebControls.Label lblFilter;
        protected global::Telerik.Web.UI.RadTextBox txtFilter;
        protected global::System.Web.UI.WebControls.CheckBox chkSndAsRaw;
        protected global::System.Web.UI.WebControls.CheckBox chkSndMsgToMulCnt;
        protected global::SelreLio.Common.UserControl.FXGrid gvContacts;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel AjaxLoadingPanel;
        protected global::System.Web.UI.WebControls.Image imgAjax;
        protected global::Telerik.Web.UI.RadWindow winImport;
    }
}
