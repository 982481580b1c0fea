namespace SelreLio.Admin.Reports
{
    public partial class Default_Report
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::Telerik.Web.UI.RadDatePicker RadDatePicker1;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::Telerik.Web.UI.RadDatePicker RadDatePicker2;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::Telerik.Web.UI.RadComboBox RadComboBox1;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::Telerik.Web.UI.RadComboBox RadComboBox3;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::Telerik.Web.UI.RadComboBox RadComboBox2;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::Telerik.Web.UI.RadTextBox RadTextBox1;
        protected global::System.Web.UI.WebControls.Label Label11;
        protected global::Telerik.Web.UI.RadTextBox RadTextBox3;
        protected global::System.Web.UI.WebControls.Label Label13;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::Telerik.Web.UI.RadTextBox RadTextBox2;
        protected global::System.Web.UI.WebControls.Label Label12;
        protected global::Telerik.Web.UI.RadTextBox RadTextBox4;
        protected global::System.Web.UI.WebControls.Label Label14;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
