namespace TheTop10_web
{
    public partial class _Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::Telerik.Web.UI.RadScriptBlock scriptblock;

        protected global::System.Web.UI.WebControls.Label lblReportHeader;

        protected global::System.Web.UI.WebControls.Label lblStartDate;

        protected global::Telerik.Web.UI.RadDateTimePicker RadDateTimePicker1;

        protected global::System.Web.UI.WebControls.Label lblEndDate;

        protected global::Telerik.Web.UI.RadDateTimePicker RadDateTimePicker2;

        protected global::System.Web.UI.WebControls.Label lblReportSelection;

        protected global::Telerik.Web.UI.RadComboBox RadComboBox1;

        protected global::System.Web.UI.WebControls.Button Button1;

        protected global::System.Web.UI.WebControls.Panel pnlData;

        protected global::Telerik.ReportViewer.WebForms.ReportViewer ReportViewer1;
    }
}
