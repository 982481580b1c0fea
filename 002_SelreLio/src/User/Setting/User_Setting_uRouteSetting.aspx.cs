/*
 * Fills the route-settings grid for the signed-in user: each time the grid asks for data, a
 * grid-retrieval object created for the user's ID supplies the route settings. If retrieval fails,
 * the error is shown and an empty table is bound instead.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace SelreLio.User.Setting
{
    public partial class uRouteSetting : SessionManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void grdRtSett_NeedDataSource(Object o, GridNeedDataSourceEventArgs e)
        {
            try
            {
                FXC3.BP.IF.Retr.IGridRetrieval GridRetrieval = FXC3.BP.ProviderBP.CreateGridRetrieval(authUser.UserID);
                this.grdRtSett.DataSource = GridRetrieval.GetUserRouteSetting();
            }
            catch (FXC3.FXCException fxc3Exc)
            {
                HandleException(fxc3Exc, notification);
                // An empty table keeps the grid bindable after an error, so the page renders with
                // no rows instead of failing.
                this.grdRtSett.DataSource = new DataTable();
            }
            catch (Exception exc)
            {
                notification.SetNotification(exc.Message, FXCNotification.icon.delete, FXCNotification.Position.TopRight, -5, 5);
                this.grdRtSett.DataSource = new DataTable();
            }
        }
    }
}
