namespace SelreLio.Common.Dialog
{
    public partial class BarCodeManager
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Telerik.Web.UI.RadStyleSheetManager styleSheetManager;
        protected global::Telerik.Web.UI.RadScriptManager scriptmanager;
        protected global::Telerik.Web.UI.RadCodeBlock codeblock;
        protected global::System.Web.UI.WebControls.ValidationSummary vsValidation;
        protected global::System.Web.UI.WebControls.Label lblBarCodeData;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvBarCodeData;
        protected global::Telerik.Web.UI.RadTextBox txtBarCodeData;
        protected global::System.Web.UI.WebControls.Label lblBarCodeSize;
        protected global::Telerik.Web.UI.RadComboBox ddlBarCodeSize;
        protected global::Telerik.Web.UI.RadComboBox ddlBarCodeSizeOther;
        protected global::System.Web.UI.WebControls.Button btnInsert;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnClose;
    }
}
