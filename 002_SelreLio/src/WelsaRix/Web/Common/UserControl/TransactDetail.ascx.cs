using System;
using System.Data;
using System.Web.UI.WebControls;

namespace WelsaRix.Web.Common.UserControl
{
    /// <summary>A delivery of a message (one recipient) in the message viewer's detail pane.</summary>
    public class TransactDetail : System.Web.UI.UserControl
    {
        protected DetailsView dvDetail;
        public string TransactID { get; set; }

        /// <summary>Whether the node shown is a notification about the delivery (none is kept).</summary>
        public bool IsNotify { get; set; }

        public long UserID { get; set; }

        /// <summary>The user's time zone, which the stored (UTC) dates are shown in.</summary>
        public TimeZoneInfo TZI { get; set; } = TimeZoneInfo.Utc;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack) return;
            dvDetail.DataSource = FromUtc(FXC3.BP.ProviderBP.CreateGridRetrieval(UserID).GetXsactDetailDt(Convert.ToInt64(TransactID)), TZI);
            dvDetail.DataBind();
        }

        /// <summary>The table with its dates (stored UTC) in the time zone given.</summary>
        internal static DataTable FromUtc(DataTable dt, TimeZoneInfo tz)
        {
            foreach (DataColumn c in dt.Columns)
                if (c.DataType == typeof(DateTime))
                    foreach (DataRow r in dt.Rows)
                        if (r[c] != DBNull.Value) r[c] = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind((DateTime)r[c], DateTimeKind.Utc), tz);
            return dt;
        }
    }
}
