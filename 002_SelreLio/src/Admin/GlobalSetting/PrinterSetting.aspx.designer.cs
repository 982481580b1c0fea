namespace SelreLio.Admin.GlobalSetting
{
    public partial class PrinterSetting
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmPrinterSettFrm;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager ScriptManager;
        protected global::Telerik.Web.UI.RadToolBar tlbMenu;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnSave;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnTestPrint;
        protected global::Telerik.Web.UI.RadToolBarButton tlbbtnRefresh;
        protected global::System.Web.UI.WebControls.ValidationSummary vs;
        protected FXCNotification notification;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::System.Web.UI.WebControls.Image imgMSvr;
        protected global::System.Web.UI.WebControls.Label lblNetPrinter;
        protected global::System.Web.UI.WebControls.Label lblDomain;
        protected global::Telerik.Web.UI.RadComboBox ddlDomain;
        protected global::System.Web.UI.WebControls.Label lblPrinterLbl;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvPrinterLbl;
        protected global::Telerik.Web.UI.RadTextBox txtPrinterLbl;
        protected global::System.Web.UI.WebControls.Label lblDesc;
        protected global::Telerik.Web.UI.RadTextBox txtDesc;
        protected global::System.Web.UI.WebControls.Label lblVisibility;
        protected global::Telerik.Web.UI.RadComboBox ddlVisibility;
        protected global::System.Web.UI.WebControls.Label lblActv;
        protected global::Telerik.Web.UI.RadComboBox ddlActv;
        protected global::System.Web.UI.WebControls.Label lblServerNm;
        protected global::Telerik.Web.UI.RadTextBox txtServerNm;
        protected global::System.Web.UI.WebControls.Label lblPrinterNm;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvPrinterNm;
        protected global::Telerik.Web.UI.RadTextBox txtPrinterNm;
        protected global::System.Web.UI.WebControls.Label lblPaperSize;
        protected global::Telerik.Web.UI.RadComboBox ddlPaperSize;
        protected global::System.Web.UI.WebControls.Label lblFontNm;
        protected global::Telerik.Web.UI.RadComboBox ddlFontNm;
        protected global::System.Web.UI.WebControls.Label lblFontSz;
        protected global::Telerik.Web.UI.RadComboBox ddlFontSz;
        protected global::System.Web.UI.WebControls.Label lblFontWgt;
        protected global::Telerik.Web.UI.RadComboBox ddlFontWgt;
        protected global::System.Web.UI.WebControls.Label lblAllowBannerPg;
        protected global::Telerik.Web.UI.RadComboBox ddlAllowBanner;
        protected global::System.Web.UI.WebControls.Label lblHMargin;
        protected global::Telerik.Web.UI.RadNumericTextBox txtHMargin;
        protected global::System.Web.UI.WebControls.Label lblVMargin;
        protected global::Telerik.Web.UI.RadNumericTextBox txtVMargin;
        protected global::System.Web.UI.WebControls.Label lblConnDmn;
        protected global::Telerik.Web.UI.RadTextBox txtConnDmn;
        protected global::System.Web.UI.WebControls.Label lblConnUsrNm;
        protected global::Telerik.Web.UI.RadTextBox txtConnUsrNm;
        protected global::System.Web.UI.WebControls.Label lblConnPwd;
        protected global::Telerik.Web.UI.RadTextBox txtConnPwd;
        protected global::System.Web.UI.WebControls.Label lblBannerPg;
        protected global::Telerik.Web.UI.RadTextBox txtBannerPg;
        protected global::System.Web.UI.WebControls.Label lblFooterNote;
        protected global::System.Web.UI.WebControls.HiddenField hfPwd;
        protected global::Telerik.Web.UI.RadAjaxManager ajxManager;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel alp;
    }
}
