namespace SelreLio.Admin.Reports
{
    public partial class Top_10_List
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::Telerik.Web.UI.RadDatePicker RadDatePicker1;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::Telerik.Web.UI.RadDatePicker RadDatePicker2;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::Telerik.Web.UI.RadComboBox RadComboBox1;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
