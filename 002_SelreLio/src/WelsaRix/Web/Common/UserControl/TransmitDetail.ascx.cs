using System;
using System.Data;
using System.Web.UI.WebControls;

namespace WelsaRix.Web.Common.UserControl
{
    /// <summary>A transmission (one attempt at an address) in the message viewer's detail pane, with a link to its error.</summary>
    public class TransmitDetail : System.Web.UI.UserControl
    {
        protected DetailsView dvDetail;
        protected HyperLink lnkError;

        public string TransmissionID { get; set; }

        /// <summary>The kind of address the transmission went to (Entity.Enum.AddressTypes).</summary>
        public string AddrTypeID { get; set; }

        public long UserID { get; set; }

        /// <summary>The user's time zone, which the stored (UTC) dates are shown in.</summary>
        public TimeZoneInfo TZI { get; set; } = TimeZoneInfo.Utc;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack) return;
            DataTable dt = TransactDetail.FromUtc(FXC3.BP.ProviderBP.CreateGridRetrieval(UserID).GetXmitDetailDt(Convert.ToInt64(TransmissionID)), TZI);
            dvDetail.DataSource = dt;
            dvDetail.DataBind();
            lnkError.Visible = dt.Rows.Count > 0 && dt.Rows[0]["xErrorMsg"].ToString().Length > 0;
            lnkError.NavigateUrl = "~/User/Messages/uErrorInfo.aspx?id=" + TransmissionID;
        }
    }
}
