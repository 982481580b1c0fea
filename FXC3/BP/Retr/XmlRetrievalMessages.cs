/*
 * Builds the message viewer's tree for one message. GetXsactList writes the message and its
 * deliveries as a nested XML string, and GetXmitList returns the transmissions of one delivery as
 * nodes. Every query runs through Rows, which binds @id to _domainID, so the first method reads
 * that one value as a message ID and the second as a delivery (transact) ID. Status IDs become
 * names in C# through StatusName and in SQL through StatusSql, both built from Statuses with the
 * same "Processing" fallback, so the two always agree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using FXC3.DL.DC;
using FXC3.Entity.Uti;

namespace FXC3.BP.Retr
{
    /// <summary>The message viewer's tree: a message, its deliveries and their transmissions.</summary>
    public partial class XmlRetrieval
    {
        /// <summary>The portal's message statuses by ID (any other: "Processing").</summary>
        private static readonly Dictionary<int, string> Statuses = new Dictionary<int, string>
        {
            { 0, "Completed" }, { 1, "Failed" }, { 5, "In queue" }, { 6, "In schedule" }, { 7, "Sending" }, { 10, "Awaiting approval" },
            { 12, "Disapproved" }, { 15, "Cancelled" }, { 19, "On hold" }, { 23, "Paused" }
        };

        /// <summary>
        /// Looks the ID up in Statuses: 7 gives "Sending", and 3, which is not listed, gives
        /// "Processing".
        /// </summary>
        internal static string StatusName(int status)
        {
            string name;
            return Statuses.TryGetValue(status, out name) ? name : "Processing";
        }

        /// <summary>A status ID column's name, in SQL.</summary>
        public static string StatusSql(string column)
        {
            // Adds one WHEN per Statuses entry after the column text, which goes in as given. For
            // "t.xStatusID" the result starts "CASE t.xStatusID WHEN 0 THEN 'Completed' WHEN 1
            // THEN 'Failed'" and ends "ELSE 'Processing' END", which matches StatusName's
            // fallback.
            return "CASE " + column + string.Concat(Statuses.Select(s => " WHEN " + s.Key + " THEN '" + s.Value + "'")) + " ELSE 'Processing' END";
        }

        private DataTable Rows(string sql)
        {
            // Each query gets exactly one parameter, @id, always _domainID as a 64-bit integer, so
            // SQL passed here can use no other parameter.
            return DbUtil.ExecuteQuery(sql, new DataParameterCollection { new InputDataParameter("@id", _domainID, DbType.Int64) }, _conn);
        }

        public string GetXsactList()
        {
            var sb = new StringBuilder();
            // Without the declaration, the result starts directly with the Tree element. The using
            // block disposes the writer before sb is read, so every closing tag has been flushed
            // into sb by then.
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("Tree");
                // If no message matches @id, the result is just an empty Tree element.
                foreach (DataRow m in Rows("SELECT xMessageNo, " + StatusSql("xStatusID") + " AS status FROM dbo.fxtb_Messages WHERE xMessageID = @id").Rows)
                {
                    // WriteTvNode leaves the node's element open here. The attributes below are
                    // added to it, and the deliveries stay nested in it until the WriteEndElement
                    // after the inner loop.
                    WriteTvNode(w, new TvNode { Name = "Message " + m["xMessageNo"], Value = _domainID.ToString(), Category = "0" }, true);
                    w.WriteAttributeString("Selected", "True");
                    w.WriteAttributeString("info", "0");
                    w.WriteAttributeString("Status", m["status"].ToString());
                    // Each delivery is labelled by its recipient: the address alone when xName is
                    // empty, otherwise "name <address>", e.g. "Sales <5551234>". Rows come in
                    // recipient order, then by delivery ID.
                    foreach (DataRow x in Rows(@"SELECT t.xMsgTransactID, CASE WHEN r.xName = '' THEN r.xDisplayAddress ELSE r.xName || ' <' || r.xDisplayAddress || '>' END AS name,
                                                        r.xAddressTypeID, " + StatusSql("t.xStatusID") + @" AS status
                                                 FROM dbo.fxtb_Messages_Transacts t JOIN dbo.fxtb_Messages_Recipients r ON r.xRecipientID = t.xRecipientID
                                                 WHERE t.xMessageID = @id ORDER BY r.xSeq, t.xMsgTransactID").Rows)
                    {
                        // The status name is appended, e.g. "Sales <5551234> - Sending". Category
                        // "1" marks the level below the message's "0".
                        var n = new TvNode { Name = x["name"] + " - " + x["status"], Value = x["xMsgTransactID"].ToString(), Category = "1" };
                        n.Attributes.Add("info", x["xAddressTypeID"].ToString());
                        n.Attributes.Add("Status", x["status"].ToString());
                        // The delivery's transmissions are not written here; this attribute marks
                        // the node for expansion by a server callback.
                        n.Attributes.Add("ExpandMode", "ServerSideCallBack");
                        WriteTvNode(w, n, false);
                        // Closes the element WriteTvNode left open for this delivery.
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            return sb.ToString();
        }

        public List<TvNode> GetXmitList()
        {
            // row_number numbers the delivery's transmissions 1, 2, … in ID order. The address is
            // the fax number when the transmission has a row in Transmits_2; otherwise it is the
            // linked user's display name, or the user name when the display name is empty, or else
            // an empty string.
            return Rows(@"SELECT a.xMsgTransmitID, a.xBaseAddrTypeID, row_number() OVER (ORDER BY a.xMsgTransmitID) AS seq,
                                 COALESCE(f.xFaxNumber, COALESCE(NULLIF(u.xDisplayName, ''), u.xUserName), '') AS addr, " + StatusSql("a.xStatusID") + @" AS status
                          FROM dbo.fxtb_Messages_Transmits_All a LEFT JOIN dbo.fxtb_Messages_Transmits_2 f ON f.xMsgTransmitID = a.xMsgTransmitID
                          LEFT JOIN dbo.fxtb_Messages_Transmits_11 i ON i.xMsgTransmitID = a.xMsgTransmitID LEFT JOIN dbo.fxtb_Users u ON u.xUserID = i.xUserID
                          WHERE a.xMsgTransactID = @id ORDER BY a.xMsgTransmitID").Rows.Cast<DataRow>().Select(r =>
            {
                // For seq 2 to fax 5551234 with status 0, the name reads "#2 5551234 - Completed".
                // Category "2" is the level below deliveries.
                var n = new TvNode { Name = string.Format("#{0} {1} - {2}", r["seq"], r["addr"], r["status"]), Value = r["xMsgTransmitID"].ToString(), Category = "2" };
                n.Attributes.Add("Info", r["xBaseAddrTypeID"].ToString());
                n.Attributes.Add("Seq", r["seq"].ToString());
                return n;
            }).ToList();
        }

        /// <summary>
        /// Always returns an empty list.
        /// </summary>
        public List<TvNode> GetNotifyList() { return new List<TvNode>(); }
    }
}
