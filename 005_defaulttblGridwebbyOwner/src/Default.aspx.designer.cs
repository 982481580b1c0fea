namespace default_tblGrid_web_byOwner
{
    public partial class _Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::Telerik.Web.UI.RadScriptBlock scriptblock;

        protected global::Telerik.Web.UI.RadComboBox radCbbDomainList;

        protected global::Telerik.Web.UI.RadComboBox radCbbUserList;

        protected global::Telerik.Web.UI.RadDateTimePicker RadDateTimePicker1;

        protected global::Telerik.Web.UI.RadDateTimePicker RadDateTimePicker2;

        protected global::Telerik.Web.UI.RadComboBox radCbbStatusList;

        protected global::Telerik.Web.UI.RadComboBox radCbbDirectionList;

        protected global::Telerik.Web.UI.RadComboBox radCbbNotifyList;

        protected global::Telerik.Web.UI.RadTextBox radtxtboxRecpName;

        protected global::Telerik.Web.UI.RadTextBox radtxtboxSenderName;

        protected global::Telerik.Web.UI.RadTextBox radtxtboxRecpAddr;

        protected global::Telerik.Web.UI.RadTextBox radtxtboxMsgNo;

        protected global::System.Web.UI.WebControls.Button btnGenerateReport;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Panel pnlData;

        protected global::Telerik.ReportViewer.WebForms.ReportViewer ReportViewer1;
    }
}
