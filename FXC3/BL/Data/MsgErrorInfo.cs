using System.Data;
using FXC3.DL.DC;

namespace FXC3.BL.Data
{
    /// <summary>Why a transmission failed: its result's name, description, type and context.</summary>
    public class MsgErrorInfo
    {
        public string ResultName { get; set; }
        public string Description { get; set; }
        public string ResultType { get; set; }
        public string ResultContext { get; set; }
    }

    public static partial class DataRetrieval
    {
        /// <summary>The error of a failed transmission (errorId its ID); null for none or an unknown ID.</summary>
        public static MsgErrorInfo GetMsgErrorInfo(string errorId)
        {
            long id;
            if (!long.TryParse(errorId, out id)) return null;
            var dt = DbUtil.ExecuteQuery(@"SELECT f.xErrorMsg, f.xFaxNumber, f.xPortNo, f.xAttempts FROM dbo.fxtb_Messages_Transmits_2 f
                                           WHERE f.xMsgTransmitID = @id AND f.xErrorMsg <> ''",
                new DataParameterCollection { new InputDataParameter("@id", id, DbType.Int64) }, new DbConnectionString(true));
            if (dt.Rows.Count == 0) return null;
            var r = dt.Rows[0];
            return new MsgErrorInfo
            {
                ResultName = "Transmission failed", Description = r["xErrorMsg"].ToString(), ResultType = "Fax",
                ResultContext = string.Format("{0}, port {1}, attempt {2}", r["xFaxNumber"], r["xPortNo"], r["xAttempts"])
            };
        }
    }
}
