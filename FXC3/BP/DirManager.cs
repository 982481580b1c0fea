/*
 * Handles the address-book work both managers share: saving documents into domain folders,
 * deleting and moving contacts, saving domain address books, and testing or reading an external
 * source. Scope comes from SQL fragments spliced into each statement. ScopeSql limits rows to the
 * acting user's domains, WritableBooksSql limits them to books whose contacts may change, and
 * OwnsDocuments switches document rules between a user's own documents and a domain's. An external
 * read passes through CheckExtSource, then TrimQuery, then ReadSource, which opens its own
 * connection from the book's connection string, runs one query read-only and rolls back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FXC3.BP.IF.Dir;
using FXC3.DL.DC;
using FXC3.Entity.Dir;
using FXC3.Entity.Doc;
using Npgsql;

namespace FXC3.BP
{
    /// <summary>
    /// Address-book work shared by the administrator's and the user's managers. An external
    /// source of kind 1 (OLE DB) or 2 (ODBC) is reached here with its connection string read as a
    /// PostgreSQL (Npgsql) connection string, and its query expression run read-only; the
    /// Exchange kinds (3 to 7) cannot be reached from this server.
    /// </summary>
    public abstract partial class DirManager : ManagerBase, IDirManager
    {
        /// <summary>
        /// SaveAddrBook encrypts with this value and DecryptAddrBookPwd decrypts with it, so both
        /// calls must use the same value for stored passwords to round-trip.
        /// </summary>
        private const string AddrBookPwdSalt = "fxtb_AddrBooks";

        protected DirManager(long userID, string ipAddress, DbConnectionString conn) : base(userID, ipAddress, conn) { }

        /// <summary>Imports contacts from a file into an address book (see UserManager.ImportContact).</summary>
        public abstract DataTable ImportContact(Entity.Uti.ImportContact contact);

        /// <summary>Whether documents saved here belong to the acting user (a user's own documents)
        /// rather than to their domain (an administrator's).</summary>
        protected virtual bool OwnsDocuments { get { return false; } }

        public void SaveDocument(Document doc)
        {
            if (string.IsNullOrWhiteSpace(doc.DocName))
                throw new FXCException(ErrorCodes.DocNameRequired, "Enter the document name.", true);
            // The folder must be one of the acting user's domains (on insert: of the given domain, or
            // of the user's own domain for a user's document).
            var folder = Query("SELECT xDomainID FROM dbo.fxtb_DocFolders WHERE xFolderID = @fid AND xDomainID IN " + ScopeSql,
                P("@fid", doc.FolderID));
            // For an owner, the target domain is the user's own domain, whatever DomainID the
            // caller sent. For example, an administrator inserting with DomainID 5 into a folder
            // of domain 7 is rejected. An update only needs the folder to be in scope, so a
            // document can move to any in-scope folder.
            long domain = OwnsDocuments ? OwnDomainID() : doc.DomainID;
            if (folder.Rows.Count == 0 || (doc.DocumentID <= 0 && Convert.ToInt64(folder.Rows[0][0]) != domain))
                throw new FXCException(ErrorCodes.DocFolderNotFound, "The document folder does not exist in this domain.", true);

            // The message uses the trimmed name, which matches what is stored.
            string exists = string.Format("A document named \"{0}\" already exists in this folder.", doc.DocName.Trim());
            // An empty byte array counts as no file. It is sent as NULL and, on update, keeps the
            // stored bytes.
            bool hasFile = doc.FileBytes != null && doc.FileBytes.Length > 0;
            // @content carries an explicit string type, so a null Content is still sent as a text
            // parameter. Visibility falls back to 2 when VisibilityID is 0 or less.
            var values = new[]
            {
                P("@id", doc.DocumentID), P("@fid", doc.FolderID), P("@name", doc.DocName.Trim()), P("@type", doc.DocTypeID),
                P("@desc", doc.Desc), P("@ext", doc.DocFileExt), P("@bytes", hasFile ? doc.FileBytes : null),
                new InputDataParameter("@content", doc.Content, DbType.String), P("@own", OwnsDocuments), P("@vis", doc.VisibilityID > 0 ? doc.VisibilityID : 2)
            };
            if (doc.DocumentID <= 0)
            {
                // A new document needs bytes or content; an empty but non-null Content string is
                // enough.
                if (!hasFile && doc.Content == null)
                    throw new FXCException(ErrorCodes.DocFileRequired, "No file is uploaded.", true);
                // The CASE has no ELSE, so xUserID stays NULL for a document that is not owned and
                // the document belongs to the folder's domain only. @uid is the acting user.
                ExecuteUnique(ErrorCodes.ERR_OBJ_EXISTS, exists,
                    @"INSERT INTO dbo.fxtb_Documents (xFolderID, xDocName, xDocTypeID, xDescription, xDocFileExt, xFileBytes, xContent, xUserID, xVisibilityID)
                      VALUES (@fid, @name, @type, @desc, @ext, @bytes, @content, CASE WHEN @own THEN @uid END, @vis)", values);
                return;
            }
            // A new file or content replaces the stored one; without either, the stored one stays.
            int n = ExecuteUnique(ErrorCodes.ERR_OBJ_EXISTS, exists,
                @"UPDATE dbo.fxtb_Documents d SET xFolderID = @fid, xDocName = @name, xDocTypeID = @type, xDescription = @desc,
                      xDocFileExt = CASE WHEN @bytes IS NOT NULL OR @content IS NOT NULL THEN @ext ELSE d.xDocFileExt END,
                      xFileBytes = COALESCE(@bytes, d.xFileBytes), xContent = COALESCE(@content, d.xContent),
                      xModDate = now() AT TIME ZONE 'UTC', xVisibilityID = CASE WHEN @own THEN @vis ELSE d.xVisibilityID END
                  FROM dbo.fxtb_DocFolders f
                  WHERE f.xFolderID = d.xFolderID AND d.xDocumentID = @id AND f.xDomainID IN " + ScopeSql + @"
                    AND (NOT @own OR d.xUserID = @uid)", values);
            // n is 0 when the document is missing, when its folder is out of scope, or, for an
            // owner, when it belongs to another user. The extension changes only together with new
            // bytes or content, and visibility only for owned documents.
            if (n == 0) throw new FXCException(ErrorCodes.DocumentNotFound, "The document does not exist.", false);
        }
        /// <summary>The address books whose contacts the acting user (@uid) changes: for an
        /// administrator, the internal domain books of its domains.</summary>
        protected virtual string WritableBooksSql
        {
            // This returns shared internal books, meaning rows with no xUserID that are not
            // external. It is a parenthesized subquery, so callers can put IN directly before it.
            get { return "(SELECT xAddrBookID FROM dbo.fxtb_AddrBooks WHERE xUserID IS NULL AND NOT xIsAddrBookExt AND xDomainID IN " + ScopeSql + ")"; }
        }

        public void DeleteContactList(List<long> list)
        {
            // Contacts in books outside that set, and unknown IDs, are skipped silently.
            Execute("DELETE FROM dbo.fxtb_Contacts WHERE xContactID = ANY(@ids) AND xAddrBookID IN " + WritableBooksSql, P("@ids", Ids(list)));
        }

        public void MoveContactList(List<long> list, int addrBookID)
        {
            // The set is read once so that the target check and the update use the same set.
            string books = WritableBooksSql;
            // The target book must itself be writable. The update then moves only contacts that
            // currently sit in a writable book, so no contact is pulled out of a book the user may
            // not change.
            if (Query("SELECT 1 WHERE @ab IN " + books, P("@ab", addrBookID)).Rows.Count == 0)
                throw new FXCException(ErrorCodes.ContactMoveInvalid, "Contacts can only be moved to an internal address book you may change.", true);
            Execute("UPDATE dbo.fxtb_Contacts SET xAddrBookID = @ab WHERE xContactID = ANY(@ids) AND xAddrBookID IN " + books,
                P("@ab", addrBookID), P("@ids", Ids(list)));
        }

        public bool TestExtConnection(AddrBook addrBook, out string errMsg)
        {
            errMsg = string.Empty;
            // CheckExtSource throws its FXCException to the caller rather than returning false. An
            // unsupported kind or a missing field is therefore an exception, not a failed test.
            CheckExtSource(addrBook);
            // TrimQuery drops trailing semicolons so the query can be nested. For example, "
            // SELECT name FROM people; " becomes "SELECT * FROM (SELECT name FROM people) AS q
            // LIMIT 0". The user name is passed as empty here.
            try
            {
                // The query runs without rows, so a wrong query fails the test as well.
                ReadSource(addrBook, string.Empty, "SELECT * FROM (" + TrimQuery(addrBook.QueryExpression) + ") AS q LIMIT 0");
                return true;
            }
            catch (Exception ex) when (ex is NpgsqlException || ex is ArgumentException || ex is InvalidOperationException)
            {
                // Only driver, argument and state errors become a false result carrying their
                // message; any other exception propagates.
                errMsg = ex.Message;
                return false;
            }
        }

        public DataTable ReadExtSource(AddrBook addrBook, string usrNm, string filter)
        {
            CheckExtSource(addrBook);
            DataTable dt;
            try
            {
                // The full query runs with usrNm as the UserName parameter. Failures are wrapped
                // in ExtSourceFailed, with the original exception kept as the inner one.
                dt = ReadSource(addrBook, usrNm, TrimQuery(addrBook.QueryExpression));
            }
            catch (Exception ex) when (ex is NpgsqlException || ex is ArgumentException || ex is InvalidOperationException)
            {
                throw new FXCException(ErrorCodes.ExtSourceFailed, "The external source could not be read: " + ex.Message, ex);
            }
            // Without a filter, every row is returned as read.
            if (string.IsNullOrWhiteSpace(filter)) return dt;

            // Clone copies the columns only, giving an empty table of the same shape for
            // ImportRow.
            var result = dt.Clone();
            foreach (DataRow r in dt.Rows)
            {
                foreach (var v in r.ItemArray)
                {
                    // A row is kept when the text of any non-null cell contains the trimmed
                    // filter, ignoring case; for example, " smi " matches "Smith". The break stops
                    // after the first match, so each row is imported once.
                    if (v != DBNull.Value && v.ToString().IndexOf(filter.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        result.ImportRow(r);
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>Creates or updates a domain address book of the acting user's domains.</summary>
        protected int SaveAddrBook(AddrBook ab)
        {
            if (string.IsNullOrWhiteSpace(ab.AddrBookName))
                throw new FXCException(ErrorCodes.AddrBookNameRequired, "Enter the address book name.", true);
            // Kinds 1 and 2 need a connection string and a query. Other external kinds need only a
            // server address, since CheckExtSource would reject them.
            if (ab.IsAddrBookExt)
            {
                if (ab.ConnectionType <= 2) CheckExtSource(ab);
                else if (string.IsNullOrWhiteSpace(ab.ServerAddress))
                    throw new FXCException(ErrorCodes.ExtSourceRequired, "Enter the server address of the external source.", true);
            }
            // CheckDomain runs on updates too, because the update rewrites xDomainID.
            CheckDomain(ab.DomainID);

            // @type is 0 for an internal book, whatever ConnectionType holds. The password is
            // encrypted from LoginPassword on every save, so an update replaces the stored value
            // with whatever the caller sends.
            var values = new[]
            {
                P("@dmn", ab.DomainID), P("@name", ab.AddrBookName.Trim()), P("@desc", ab.Desc),
                P("@vis", ab.VisibilityID), P("@ext", ab.IsAddrBookExt), P("@type", ab.IsAddrBookExt ? ab.ConnectionType : 0),
                P("@cs", ab.ConnectionString), P("@qry", ab.QueryExpression), P("@svr", ab.ServerAddress),
                P("@fba", ab.FBAEnabled), P("@ldmn", ab.LoginDomain), P("@luid", ab.LoginUserID),
                P("@lpwd", EncryptPwd(ab.LoginPassword, AddrBookPwdSalt)),
                P("@pab", ab.PublicAddressBook), P("@id", ab.AddrBookID)
            };
            const string exists = "An address book with this name already exists in the domain.";
            if (ab.AddrBookID <= 0)
            {
                var dt = QueryUnique(ErrorCodes.AddrBookExists, exists,
                    @"INSERT INTO dbo.fxtb_AddrBooks (xDomainID, xAddrBookName, xDescription, xVisibilityID, xIsAddrBookExt,
                          xAddrBookConnTypeID, xConnectionString, xQueryExpression, xServerAddress, xFBAEnabled,
                          xLoginDomain, xLoginUserID, xLoginPassword, xPublicAddressBook)
                      VALUES (@dmn, @name, @desc, @vis, @ext, @type, @cs, @qry, @svr, @fba, @ldmn, @luid, @lpwd, @pab)
                      RETURNING xAddrBookID", values);
                // RETURNING yields one row that holds the new xAddrBookID.
                return Convert.ToInt32(dt.Rows[0][0]);
            }
            // Only shared books (xUserID IS NULL) in the acting user's domains are updated; a
            // personal book gives zero rows, just like a missing one.
            int n = ExecuteUnique(ErrorCodes.AddrBookExists, exists,
                @"UPDATE dbo.fxtb_AddrBooks SET xDomainID = @dmn, xAddrBookName = @name, xDescription = @desc,
                      xVisibilityID = @vis, xIsAddrBookExt = @ext, xAddrBookConnTypeID = @type, xConnectionString = @cs,
                      xQueryExpression = @qry, xServerAddress = @svr, xFBAEnabled = @fba, xLoginDomain = @ldmn,
                      xLoginUserID = @luid, xLoginPassword = @lpwd, xPublicAddressBook = @pab
                  WHERE xAddrBookID = @id AND xUserID IS NULL AND xDomainID IN " + ScopeSql, values);
            if (n == 0) throw new FXCException(ErrorCodes.AddrBookNotFound, "The address book does not exist.", false);
            return ab.AddrBookID;
        }

        /// <summary>The stored login password of an external address book, in clear.</summary>
        internal static string DecryptAddrBookPwd(string stored)
        {
            try
            {
                return DecryptPwd(stored, AddrBookPwdSalt);
            }
            catch (Exception ex) when (ex is FormatException || ex is System.Security.Cryptography.CryptographicException)
            {
                // A stored value that fails to decode yields an empty string instead of an
                // exception.
                return string.Empty;
            }
        }

        private static void CheckExtSource(AddrBook ab)
        {
            // The kind is tested before the fields, so a kind-3 book gets the unsupported error
            // even when its fields are empty.
            if (ab.ConnectionType > 2)
                throw new FXCException(ErrorCodes.ExtSourceNotSupported, "Exchange address books cannot be reached from this server.", true);
            if (string.IsNullOrWhiteSpace(ab.ConnectionString) || string.IsNullOrWhiteSpace(ab.QueryExpression))
                throw new FXCException(ErrorCodes.ExtSourceRequired, "Enter the connection string and the query expression of the external source.", true);
        }

        private static string TrimQuery(string query)
        {
            // Whitespace is trimmed, then the semicolons at the very end, then the whitespace left
            // before them. "SELECT 1;; " gives "SELECT 1", while "SELECT 1 ; ;" keeps "SELECT 1 ;"
            // because the space stops TrimEnd. Callers run CheckExtSource first, which rules out a
            // null or blank query.
            return query.Trim().TrimEnd(';').Trim();
        }

        /// <summary>Runs the query on the source in a read-only transaction that is rolled back.</summary>
        private static DataTable ReadSource(AddrBook ab, string usrNm, string sql)
        {
            // Not enlisted: Mono's WCF leaves ambient transactions on the portal's threads (see web.config).
            var csb = new NpgsqlConnectionStringBuilder(ab.ConnectionString.Trim()) { Enlist = false };
            // The connection, the transaction and the commands are disposed on every path,
            // including when Open or Fill throws.
            using (var conn = new NpgsqlConnection(csb.ConnectionString))
            {
                conn.Open();
                using (var tx = conn.BeginTransaction())
                {
                    // SET TRANSACTION must run before any other statement in the transaction. It
                    // therefore comes first, and the query that follows cannot write.
                    using (var ro = new NpgsqlCommand("SET TRANSACTION READ ONLY", conn, tx)) ro.ExecuteNonQuery();
                    using (var cmd = new NpgsqlCommand(sql, conn, tx))
                    using (var adapter = new NpgsqlDataAdapter(cmd))
                    {
                        // The query may refer to @UserName, and a null user name is sent as an
                        // empty string. The parameter is added even when the query does not use
                        // it.
                        cmd.Parameters.AddWithValue("UserName", usrNm ?? string.Empty);
                        var table = new DataTable();
                        adapter.Fill(table);
                        // The transaction is rolled back after the fill, so nothing the query did
                        // is kept; the filled DataTable stays usable after the connection closes.
                        tx.Rollback();
                        return table;
                    }
                }
            }
        }
    }
}
