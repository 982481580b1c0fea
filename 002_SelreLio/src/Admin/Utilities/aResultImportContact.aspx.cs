/*
 * Shows the result table of a contact import in a grid. The grid reads a DataTable from session
 * state, keyed by the "id" query-string value. The page size is taken from the user's default on
 * the first request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FXC3.BP;
using FXC3.BP.IF.Retr;
using System.Management;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using Telerik.Web.UI;

namespace SelreLio.Admin.Utilities
{
    public partial class aResultImportContact : SessionManagementBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!IsPostBack)
            {
                grdResult.PageSize = authUser.DefaultPageSize;
            }
        }

        protected void grdResult_NeedDataSource(object o, GridNeedDataSourceEventArgs e)
        {
            // A missing id or a missing session entry gives an empty DataTable, so the grid shows
            // no rows instead of failing. If the stored value is not a DataTable, the "as" cast
            // makes the data source null.
            if (Request.QueryString["id"] != null)
            {
                if (Session[Request.QueryString["id"].Trim()] != null)
                    grdResult.DataSource = Session[Request.QueryString["id"].Trim()] as DataTable;
                else
                    grdResult.DataSource = new DataTable();
            }
            else
                grdResult.DataSource = new DataTable();
        }
        
    }
}
