/*
 * Read-only grid that shows the DataTable stored in session under "ReadExtDataSource", or an empty
 * table when none is stored; its page size comes from the admin's default page size.
 */
using FXC3.BL.UT;
using FXC3.BP;
using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.BP.Retr;
using FXC3.Entity;
using FXC3.Entity.Dir;
using FXC3.Log;
using FXC3.Secure;
using SelreLio.Common;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace SelreLio.Admin.DmnMgnt
{
    public partial class aReadExtSource : SessionManagementBase
    {
        /********************    Event Handler    **********************************************/

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                grdResult.PageSize = authUser.DefaultPageSize;
            }

        }

        protected void grdResult_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            // The "as" cast gives null when the session value is not a DataTable.
            grdResult.DataSource = (Session["ReadExtDataSource"] != null) ? 
                (Session["ReadExtDataSource"] as DataTable) : new DataTable();            
        }

        /**************************   Event Handler End   *********************************************/
    }
}
