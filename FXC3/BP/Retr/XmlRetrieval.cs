using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using FXC3.BP.IF.Retr;
using FXC3.DL.DC;

namespace FXC3.BP.Retr
{
    /// <summary>Trees of a domain in the tree view's XML format (see IXmlRetrieval).</summary>
    public class XmlRetrieval : IXmlRetrieval
    {
        private readonly long _domainID;
        private readonly DbConnectionString _conn;

        public XmlRetrieval(long domainID) : this(domainID, null) { }

        internal XmlRetrieval(long domainID, DbConnectionString conn)
        {
            _domainID = domainID;
            _conn = conn ?? new DbConnectionString(true);
        }

        public string GetDomainList()
        {
            var p = new DataParameterCollection { new InputDataParameter("@dmn", _domainID, DbType.Int64) };
            var dt = DbUtil.ExecuteQuery(
                @"SELECT d.xDomainID, COALESCE(d.xParentDomainID, 0) AS xParentDomainID, d.xDomainName, d.xDescription
                  FROM dbo.fxtb_Domains d JOIN dbo.fxtb_Domains_Joints j ON j.xJntChildDomainID = d.xDomainID
                  WHERE j.xJntParentDomainID = @dmn ORDER BY lower(d.xDomainName), d.xDomainID", p, _conn);
            var rows = dt.Rows.Cast<DataRow>().ToList();
            var children = rows.ToLookup(r => Convert.ToInt64(r["xParentDomainID"]));

            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("Tree");
                foreach (var r in rows.Where(r => Convert.ToInt64(r["xDomainID"]) == _domainID))
                    WriteNode(w, r, children);
                w.WriteEndElement();
            }
            return sb.ToString();
        }

        private static void WriteNode(XmlWriter w, DataRow r, ILookup<long, DataRow> children)
        {
            long id = Convert.ToInt64(r["xDomainID"]);
            w.WriteStartElement("Node");
            w.WriteAttributeString("Text", r["xDomainName"].ToString());
            w.WriteAttributeString("Value", id.ToString());
            w.WriteAttributeString("ToolTip", r["xDescription"].ToString());
            w.WriteAttributeString("Expanded", "True");
            foreach (var c in children[id]) WriteNode(w, c, children);
            w.WriteEndElement();
        }
    }
}
