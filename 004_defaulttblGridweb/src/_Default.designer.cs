namespace default_tblGrid_web
{
    public partial class _Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Telerik.Web.UI.RadStyleSheetManager StyleSheetManager;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::Telerik.Web.UI.RadScriptBlock scriptblock;
        protected global::Telerik.Web.UI.RadDateTimePicker RadDateTimePicker1;
        protected global::Telerik.Web.UI.RadDateTimePicker RadDateTimePicker2;
        protected global::Telerik.Web.UI.RadComboBox RadComboBox1;
        protected global::Telerik.Web.UI.RadComboBox RadComboBox2;
        protected global::Telerik.Web.UI.RadComboBox RadComboBox3;
        protected global::Telerik.Web.UI.RadTextBox RadTextBox2;
        protected global::Telerik.Web.UI.RadTextBox RadTextBox1;
        protected global::Telerik.Web.UI.RadTextBox RadTextBox4;
        protected global::Telerik.Web.UI.RadTextBox RadTextBox3;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Panel pnlData;
        protected global::Telerik.ReportViewer.WebForms.ReportViewer ReportViewer1;
    }
}
