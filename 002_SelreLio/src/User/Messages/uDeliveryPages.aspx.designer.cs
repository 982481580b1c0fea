namespace SelreLio.User.Messages
{
    public partial class uDeliveryPages
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
