/*
 * Lists the outcome of a user import in a grid, on an admin page. The rows come from a DataTable
 * kept in session state under the key passed as "id" in the query string. The grid's page size
 * follows the signed-in user's default.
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
    public partial class aResultImportUser : AdminManagementBase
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
            // The key is trimmed before the lookup, so " abc " and "abc" find the same entry. When
            // there is no key or no entry, an empty table is bound, and a value of any other type
            // becomes a null source through the "as" cast.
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
