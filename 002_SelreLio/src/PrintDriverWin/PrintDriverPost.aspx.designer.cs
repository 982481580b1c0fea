namespace SelreLio.PrintDriverWin
{
    public partial class PrintDriverPost
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
