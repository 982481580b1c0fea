namespace SelreLio.User.Messages
{
    public partial class uPrintDelivery
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmPrintDel;
    }
}
