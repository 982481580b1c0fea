namespace SelreLio.Common.Dialog
{
    public partial class ImageManager
    {
        protected global::Telerik.Web.UI.RadTreeView tvDocFolder;
    }
}
