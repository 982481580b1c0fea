using System;
using System.Data;

namespace report_lib
{
    /// <summary>
    /// The raw message grid the message report sites show (rp_TblGridRaw, rp_TblGridRaw_byOwner): a row
    /// per delivery (a recipient of an outbound message, the owner of a received one) of the messages
    /// created in the date range, filtered by the delivery's status (-1 all), the direction (1 outbound,
    /// 2 inbound, -1 both) and parts of the sender's and recipient's names, the message number and the
    /// recipient's address. iInclNotify ("1" include, "0" leave out notification deliveries) is taken as
    /// given: this program stores no notification deliveries, so it changes no row.
    /// </summary>
    public abstract class MessageGridReport : TableReport
    {
        protected string rStatus = "-1", rDirection = "-1", rInclNotify = "1", rSenderName = "", rRecpName = "", rMsgNo = "", rRecpAddr = "";

        public string iStatus { set { rStatus = value; } }
        public string iDirection { set { rDirection = value; } }
        public string iInclNotify { set { rInclNotify = value; } }
        public string iSenderName { set { rSenderName = value; } }
        public string iRecpName { set { rRecpName = value; } }
        public string iMsgNo { set { rMsgNo = value; } }
        public string iRecpAddr { set { rRecpAddr = value; } }

        protected MessageGridReport(string title) : base(title, false, "xMessageNo", "Message", "xDate", "Date", "xDirection", "Direction", "xStatus", "Status",
            "xSender", "Sender", "xRecpName", "Recipient", "xRecpAddr", "Address", "xPages", "Pages") { }

        /// <summary>Loads the rows of the messages (alias m) that the owner condition keeps.</summary>
        protected void LoadGrid(string owners, FXC3.DL.DC.DataParameterCollection p)
        {
            int status, direction;
            p.Add(new FXC3.DL.DC.InputDataParameter("@xStatus", int.TryParse(rStatus, out status) ? status : -1, DbType.Int32));
            p.Add(new FXC3.DL.DC.InputDataParameter("@xDirection", int.TryParse(rDirection, out direction) ? direction : -1, DbType.Int32));
            p.Add(new FXC3.DL.DC.InputDataParameter("@xSender", (rSenderName ?? "").Trim(), DbType.String));
            p.Add(new FXC3.DL.DC.InputDataParameter("@xRecpName", (rRecpName ?? "").Trim(), DbType.String));
            p.Add(new FXC3.DL.DC.InputDataParameter("@xMsgNo", (rMsgNo ?? "").Trim(), DbType.String));
            p.Add(new FXC3.DL.DC.InputDataParameter("@xRecpAddr", (rRecpAddr ?? "").Trim(), DbType.String));
            Load(@"SELECT q.xMessageNo, q.xDate, q.xDirection, q.xStatus, q.xSender, q.xRecpName, q.xRecpAddr, q.xPages FROM (
                      SELECT m.xMessageNo, to_char(m.xCrDate, 'YYYY-MM-DD HH24:MI') AS xDate, m.xCrDate, m.xMessageID, t.xMsgTransactID, t.xStatusID, m.xMsgTypeID,
                             CASE m.xMsgTypeID WHEN 1 THEN 'Outbound' ELSE 'Inbound' END AS xDirection,
                             " + FXC3.BP.Retr.XmlRetrieval.StatusSql("t.xStatusID") + @" AS xStatus,
                             CASE WHEN m.xMsgTypeID = 1 THEN COALESCE(NULLIF(m.xSenderName, ''), u.xUserName, '') ELSE COALESCE(x.xFaxNumber, '') END AS xSender,
                             CASE WHEN m.xMsgTypeID = 1 THEN COALESCE(r.xName, '') ELSE COALESCE(u.xUserName, '') END AS xRecpName,
                             CASE WHEN m.xMsgTypeID = 1 THEN COALESCE(r.xDisplayAddress, '') ELSE '' END AS xRecpAddr,
                             COALESCE(x.xPages, 0) AS xPages
                      FROM dbo.fxtb_Messages m JOIN dbo.fxtb_Messages_Transacts t ON t.xMessageID = m.xMessageID
                           LEFT JOIN dbo.fxtb_Messages_Recipients r ON r.xRecipientID = t.xRecipientID
                           LEFT JOIN dbo.fxtb_Users u ON u.xUserID = m.xUserID
                           LEFT JOIN LATERAL (SELECT min(f.xFaxNumber) AS xFaxNumber, SUM(f.xPageCountSent) AS xPages FROM dbo.fxtb_Messages_Transmits_2 f
                                              WHERE f.xMsgTransactID = t.xMsgTransactID) x ON true
                      WHERE m.xCrDate >= @xStartDate AND m.xCrDate < @xEndDate AND " + owners + @") q
                  WHERE (@xStatus = -1 OR q.xStatusID = @xStatus) AND (@xDirection = -1 OR q.xMsgTypeID = @xDirection)
                    AND q.xSender ILIKE '%' || @xSender || '%' AND q.xRecpName ILIKE '%' || @xRecpName || '%'
                    AND q.xMessageNo ILIKE '%' || @xMsgNo || '%' AND q.xRecpAddr ILIKE '%' || @xRecpAddr || '%'
                  ORDER BY q.xCrDate, q.xMessageID, q.xMsgTransactID", p);
        }
    }
}
