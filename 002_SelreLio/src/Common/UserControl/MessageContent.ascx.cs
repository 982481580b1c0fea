/*
 * Shows a transaction's content rows in a paged grid. The transaction ID survives postbacks in
 * ViewState, but UserID must be set on every request because Bind uses it to create the retrieval.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace SelreLio.Common.UserControl
{
    /// <summary>The documents a delivery sends, with their pages (the message viewer's content pane).</summary>
    public class MessageContent : System.Web.UI.UserControl
    {
        protected GridView grd;

        public long TransactID
        {
            // Returns 0 when nothing has been stored yet.
            get { return (long)(ViewState["id"] ?? default(long)); }
            set { ViewState["id"] = value; }
        }

        public long UserID { get; set; }

        public int GridPageSize
        {
            get { return grd.PageSize; }
            // Zero or negative sizes fall back to 10 rows per page.
            set { grd.PageSize = value > 0 ? value : 10; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Later postbacks rebind only when the page index changes.
            if (!IsPostBack) Bind();
        }

        protected void grd_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            grd.PageIndex = e.NewPageIndex;
            Bind();
        }

        private void Bind()
        {
            DataTable dt = FXC3.BP.ProviderBP.CreateGridRetrieval(UserID).GetXsactContentDt(Convert.ToInt64(TransactID));
            grd.DataSource = dt;
            grd.DataBind();
        }
    }
}
