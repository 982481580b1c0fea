public partial class reset
{
    protected global::System.Web.UI.WebControls.Panel pnlData;
}
