namespace SelreLio.Common.UserControl
{
    using Telerik.Web.UI;

    /// <summary>
    /// The portal's grid, declared in markup as fx:FXGrid. Everything the pages use comes from
    /// RadGrid.
    /// </summary>
    public class FXGrid : RadGrid
    {
    }
}
