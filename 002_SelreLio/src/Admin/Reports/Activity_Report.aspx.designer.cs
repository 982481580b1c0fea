namespace SelreLio.Admin.Reports
{
    public partial class Activity_Report
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::Telerik.Web.UI.RadDateInput RadDateInput1;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::Telerik.Web.UI.RadDateInput RadDateInput2;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::Telerik.Web.UI.RadComboBox RadComboBox1;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::Telerik.Web.UI.RadDataPager RadDataPager1;
    }
}
