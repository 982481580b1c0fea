public partial class Viewer
{
    protected global::System.Web.UI.WebControls.Label lblError;
}
