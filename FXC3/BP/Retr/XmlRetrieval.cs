using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using FXC3.BP.IF.Retr;
using FXC3.DL.DC;
using FXC3.Entity.Uti;

namespace FXC3.BP.Retr
{
    /// <summary>Trees of a domain in the tree view's XML format (see IXmlRetrieval).</summary>
    public partial class XmlRetrieval : IXmlRetrieval
    {
        private readonly long _domainID;
        private readonly DbConnectionString _conn;

        public XmlRetrieval(long domainID) : this(domainID, null) { }

        internal XmlRetrieval(long domainID, DbConnectionString conn)
        {
            _domainID = domainID;
            _conn = conn ?? new DbConnectionString(true);
        }

        /// <summary>Whether GetDocFolders leaves out the folders' documents (the page loads them when a folder opens).</summary>
        public bool SetChildLoadOnDemand { get; set; }

        /// <summary>
        /// The document tree of a user (this retrieval made with the user's ID): a root node
        /// (category FOLDER_SYSTEM) over the document folders of the user's domain (FOLDER), each with
        /// the documents the user sees (DOCUMENT, with the attributes DocTypeID and IsMerge).
        /// </summary>
        public string GetDocFolders()
        {
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("Tree");
                w.WriteStartElement("Node");
                w.WriteAttributeString("Text", "Documents");
                w.WriteAttributeString("Value", "0");
                w.WriteAttributeString("Category", ((int)Entity.Doc.DocCategory.FOLDER_SYSTEM).ToString());
                w.WriteAttributeString("Expanded", "True");
                foreach (var folder in GetDomainDocFolderList())
                {
                    WriteTvNode(w, folder, false);
                    if (SetChildLoadOnDemand) w.WriteAttributeString("ExpandMode", "ServerSideCallBack");
                    else foreach (var doc in GetDocumentList(Convert.ToInt32(folder.Value))) { WriteTvNode(w, doc, false); w.WriteEndElement(); }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return sb.ToString();
        }

        /// <summary>The document folders of the user's domain (category FOLDER).</summary>
        public List<TvNode> GetDomainDocFolderList()
        {
            return DbUtil.ExecuteQuery(@"SELECT f.xFolderID, f.xFolderName FROM dbo.fxtb_DocFolders f JOIN dbo.fxtb_Users u ON u.xDomainID = f.xDomainID
                                         WHERE u.xUserID = @user ORDER BY lower(f.xFolderName)", UserParam(), _conn)
                .Rows.Cast<DataRow>().Select(r => new TvNode
                {
                    Name = r["xFolderName"].ToString(), Value = r["xFolderID"].ToString(), Category = ((int)Entity.Doc.DocCategory.FOLDER).ToString()
                }).ToList();
        }

        /// <summary>The documents of a folder of the user's domain that the user sees: the domain's, its
        /// own and those others share (category DOCUMENT; attributes DocTypeID and IsMerge, a cover page merged).</summary>
        public List<TvNode> GetDocumentList(int folderID)
        {
            var p = UserParam();
            p.Add(new InputDataParameter("@fid", folderID, DbType.Int32));
            return DbUtil.ExecuteQuery(@"SELECT d.xDocumentID, d.xDocName, d.xDocTypeID FROM dbo.fxtb_Documents d
                                         JOIN dbo.fxtb_DocFolders f ON f.xFolderID = d.xFolderID JOIN dbo.fxtb_Users u ON u.xDomainID = f.xDomainID
                                         WHERE u.xUserID = @user AND d.xFolderID = @fid
                                           AND (d.xUserID IS NULL OR d.xUserID = @user OR d.xVisibilityID IN (2, 3))
                                         ORDER BY lower(d.xDocName)", p, _conn)
                .Rows.Cast<DataRow>().Select(r =>
                {
                    var n = new TvNode { Name = r["xDocName"].ToString(), Value = r["xDocumentID"].ToString(), Category = ((int)Entity.Doc.DocCategory.DOCUMENT).ToString() };
                    n.Attributes.Add("DocTypeID", r["xDocTypeID"].ToString());
                    n.Attributes.Add("IsMerge", (Convert.ToInt32(r["xDocTypeID"]) == 2).ToString());
                    return n;
                }).ToList();
        }

        /// <summary>
        /// The recipient picker's tree of address books for a user (this retrieval made with the
        /// user's ID): its own books (category 0, the first selected), the contacts others share (1),
        /// the domain's books (2, loaded on demand) and the Exchange books (5, loaded on demand).
        /// </summary>
        public string GetAddrBooks()
        {
            var books = DbUtil.ExecuteQuery(@"SELECT xAddrBookID, xAddrBookName FROM dbo.fxtb_AddrBooks WHERE xUserID = @user
                                              ORDER BY lower(xAddrBookName)", UserParam(), _conn).Rows.Cast<DataRow>()
                .Select(r => new TvNode { Name = r["xAddrBookName"].ToString(), Value = r["xAddrBookID"].ToString(), Category = "0" }).ToList();
            books.Add(new TvNode { Name = "Shared contacts", Value = "0", Category = "1" });
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("Tree");
                foreach (var n in books)
                {
                    WriteTvNode(w, n, false);
                    if (n == books[0]) w.WriteAttributeString("Selected", "True");
                    w.WriteEndElement();
                }
                foreach (var n in new[] { new TvNode { Name = "Domain address books", Value = "-2", Category = "2" }, new TvNode { Name = "Exchange", Value = "-5", Category = "5" } })
                {
                    WriteTvNode(w, n, false);
                    w.WriteAttributeString("ExpandMode", "ServerSideCallBack");
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            return sb.ToString();
        }

        /// <summary>The public and global books of the user's domain and the global books of other
        /// domains, but Exchange ones: an internal book category 4, an external one 3.</summary>
        public List<TvNode> GetDomainAddrBook()
        {
            return SharedBooks("b.xAddrBookConnTypeID < 3", "CASE WHEN b.xIsAddrBookExt THEN '3' ELSE '4' END");
        }

        /// <summary>As GetDomainAddrBook, the Exchange books (category 5).</summary>
        public List<TvNode> GetExchAddrBook()
        {
            return SharedBooks("b.xAddrBookConnTypeID >= 3", "'5'");
        }

        private List<TvNode> SharedBooks(string where, string category)
        {
            return DbUtil.ExecuteQuery(@"SELECT b.xAddrBookID, b.xAddrBookName, " + category + @" AS cat FROM dbo.fxtb_AddrBooks b
                                         JOIN dbo.fxtb_Users u ON u.xUserID = @user
                                         WHERE b.xUserID IS NULL AND " + where + @"
                                           AND ((b.xDomainID = u.xDomainID AND b.xVisibilityID IN (2, 3)) OR b.xVisibilityID = 3)
                                         ORDER BY lower(b.xAddrBookName)", UserParam(), _conn)
                .Rows.Cast<DataRow>().Select(r => new TvNode { Name = r["xAddrBookName"].ToString(), Value = r["xAddrBookID"].ToString(), Category = r["cat"].ToString() }).ToList();
        }

        private DataParameterCollection UserParam()
        {
            return new DataParameterCollection { new InputDataParameter("@user", _domainID, DbType.Int64) };
        }

        /// <summary>Opens a node element for a tree node (the caller closes it).</summary>
        private static void WriteTvNode(XmlWriter w, TvNode n, bool expanded)
        {
            w.WriteStartElement("Node");
            w.WriteAttributeString("Text", n.Name);
            w.WriteAttributeString("Value", n.Value);
            w.WriteAttributeString("Category", n.Category);
            if (expanded) w.WriteAttributeString("Expanded", "True");
            foreach (string key in n.Attributes) w.WriteAttributeString(key, n.Attributes[key]);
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
