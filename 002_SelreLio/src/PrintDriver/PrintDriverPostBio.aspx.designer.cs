namespace SelreLio.PrintDriver
{
    public partial class PrintDriverPostBio
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
