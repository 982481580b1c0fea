/*
 * Shows a message's history rows in a paged grid, converting the stored UTC dates to the user's
 * time zone before binding. MessageID persists across postbacks in ViewState, but UserID and TZI
 * must be set on each request.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace SelreLio.Common.UserControl
{
    /// <summary>What happened to a message, oldest first (the message viewer's history pane).</summary>
    public class MessageHistory : System.Web.UI.UserControl
    {
        protected GridView grd;

        public string MessageID
        {
            // Null until set; Bind's Convert.ToInt64 then yields 0 for a null string.
            get { return (string)(ViewState["id"] ?? default(string)); }
            set { ViewState["id"] = value; }
        }

        public long UserID { get; set; }

        public int GridPageSize
        {
            get { return grd.PageSize; }
            // Zero or negative sizes fall back to 10.
            set { grd.PageSize = value > 0 ? value : 10; }
        }

        /// <summary>The user's time zone, which the stored (UTC) dates are shown in.</summary>
        public TimeZoneInfo TZI { get; set; } = TimeZoneInfo.Utc;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack) Bind();
        }

        protected void grd_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            grd.PageIndex = e.NewPageIndex;
            Bind();
        }

        private void Bind()
        {
            // With TZI left at its UTC default, the conversion target is UTC itself.
            grd.DataSource = WelsaRix.Web.Common.UserControl.TransactDetail.FromUtc(FXC3.BP.ProviderBP.CreateGridRetrieval(UserID).GetMsgHistoryDt(Convert.ToInt64(MessageID)), TZI);
            grd.DataBind();
        }
    }
}
