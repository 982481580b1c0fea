/*
 * Builds the DataTables behind the portal's grids from PostgreSQL queries: most methods run one
 * query and pass the result through Counted, which stores its row count in ItemCount. The paged
 * contact and document lists instead let each row carry count(*) OVER (), the number of matches
 * before LIMIT/OFFSET, read it into ItemCount and then drop that column. ItemCount is shared state
 * that each counting call overwrites, so it must be read right after the call whose total the grid
 * shows. Sort names from the grid are matched against fixed column lists before they reach the
 * SQL. External books are read through UserManager.ReadExtSource and padded to the grid's columns,
 * and broadcast recipients can also come from uploaded CSV files that CsvRows parses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FXC3.BP.IF.Retr;
using FXC3.DL.DC;
using FXC3.Entity.Dir;

namespace FXC3.BP.Retr
{
    /// <summary>Rows for the pages' grids (see IGridRetrieval).</summary>
    internal partial class GridRetrieval : ManagerBase, IGridRetrieval
    {
        /// <summary>Columns a contact grid may sort on (grid SortExpression = column name).</summary>
        private static readonly string[] ContactSortColumns =
        {
            "xContactID", "xContactTypeID", "xContactType", "xDisplayName", "xFirstName", "xMiddleName", "xLastName",
            "xCompanyName", "xDescription", "xVisibilityID", "xAddressTypeID", "xAddress", "xCrDate"
        };

        /// <summary>
        /// The base always gets null as its second argument here; a null conn is what
        /// ProviderBP.CreateGridRetrieval passes.
        /// </summary>
        public GridRetrieval(long userID, DbConnectionString conn) : base(userID, null, conn) { }

        /// <summary>
        /// Set by the methods that go through Counted, ContactPage, DocumentPage or
        /// GetMsgContactAddrDt. The external-book, shared-address and broadcast methods do not
        /// touch it, so after those it still holds the previous call's count.
        /// </summary>
        public int ItemCount { get; private set; }

        public DataTable GetDomainAddrBookDt(long domainID)
        {
            // Only the domain's own books (xUserID IS NULL), each with its contact count; ::int
            // turns the bigint that count(*) returns into an Int32 column.
            return Counted(Query(
                @"SELECT b.xAddrBookID AS ""xAddrBookID"", b.xAddrBookName AS ""xAddrBookName"", b.xDescription AS ""xAddrBookDesc"",
                         b.xVisibilityID AS ""xVisibilityID"", b.xIsAddrBookExt AS ""xIsAddrBookExt"",
                         b.xAddrBookConnTypeID AS ""xAddrBookConnTypeID"",
                         (SELECT count(*) FROM dbo.fxtb_Contacts c WHERE c.xAddrBookID = b.xAddrBookID)::int AS ""xContactCount"",
                         b.xCrDate AS ""xCrDate""
                  FROM dbo.fxtb_AddrBooks b WHERE b.xDomainID = @dmn AND b.xUserID IS NULL ORDER BY lower(b.xAddrBookName)", P("@dmn", domainID)));
        }

        public DataTable GetUserGroupDt(long domainID, string search)
        {
            // The groups' ID and name are aliased as xUserID and xUserName, the column names of
            // user rows. A null search becomes empty and is trimmed; empty lists every group,
            // anything else is a case-insensitive substring match in which % and _ still act as
            // ILIKE wildcards.
            return Counted(Query(
                @"SELECT g.xUserGrpID AS ""xUserID"", g.xUserGrpName AS ""xUserName"", g.xDescription AS ""xDescription"",
                         (SELECT count(*) FROM dbo.fxtb_UserGroups_Members m WHERE m.xUserGrpID = g.xUserGrpID)::int AS ""xMemberCount"",
                         g.xCrDate AS ""xCrDate""
                  FROM dbo.fxtb_UserGroups g
                  WHERE g.xDomainID = @dmn AND (@search = '' OR g.xUserGrpName ILIKE '%' || @search || '%')
                  ORDER BY lower(g.xUserGrpName)", P("@dmn", domainID), P("@search", (search ?? string.Empty).Trim())));
        }

        public DataTable GetAddrBookContactDt(int pageNumber, int pageSize, string orderByField, OrderBy orderBySort, int addrBookID, string search)
        {
            // The book ID alone is not enough: the book must also be among those VisibleBooksSql
            // selects, or the page is empty and ItemCount 0.
            return ContactPage("c.xAddrBookID = @ab AND c.xAddrBookID IN " + VisibleBooksSql, pageNumber, pageSize, orderByField, orderBySort, search, P("@ab", addrBookID));
        }

        /// <summary>The contacts that the other users of the acting user's domain share from their own books.</summary>
        public DataTable GetSharedContactDt(int pageNumber, int pageSize, string orderByField, OrderBy orderBySort, string search)
        {
            // A domain book has a NULL xUserID, and NULL <> @uid is not true, so only books owned
            // by other users count; the owner must be in the same domain as @uid.
            return ContactPage(@"b.xUserID <> @uid AND c.xVisibilityID IN (2, 3)
                                 AND o.xDomainID = (SELECT xDomainID FROM dbo.fxtb_Users WHERE xUserID = @uid)",
                pageNumber, pageSize, orderByField, orderBySort, search);
        }

        /// <summary>The contacts of a domain's internal address book the acting user sees.</summary>
        public DataTable GetIntDmnABContactDt(int pageNumber, int pageSize, string orderByField, OrderBy orderBySort, int addrBookID, string search)
        {
            // xUserID IS NULL keeps this to the domain's books, unlike GetAddrBookContactDt, which
            // takes any visible book.
            return ContactPage("c.xAddrBookID = @ab AND b.xUserID IS NULL AND c.xAddrBookID IN " + VisibleBooksSql,
                pageNumber, pageSize, orderByField, orderBySort, search, P("@ab", addrBookID));
        }

        /// <summary>A page of the contacts (not those made only for a group) that match where (c the
        /// contact, b its book, o the book's owner) and the search, sorted; ItemCount: all that match.</summary>
        private DataTable ContactPage(string where, int pageNumber, int pageSize, string orderByField, OrderBy orderBySort, string search, params InputDataParameter[] parameters)
        {
            // The sort column is one of the known columns (the name goes into the SQL quoted);
            // anything else sorts by display name.
            string column = ContactSortColumns.FirstOrDefault(c => string.Equals(c, (orderByField ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));
            // Example: orderByField " xlastname " with DESC matches "xLastName" and gives
            // "xLastName" DESC, "xContactID"; an unknown name, a null or OrderBy.None falls back
            // to lower("xDisplayName"). xContactID is always the last key, so rows with equal sort
            // values keep one order and LIMIT/OFFSET pages neither repeat nor skip them.
            string order = column == null || orderBySort == OrderBy.None
                ? @"lower(""xDisplayName""), ""xContactID"""
                : string.Format(@"""{0}"" {1}, ""xContactID""", column, orderBySort == OrderBy.DESC ? "DESC" : "ASC");
            // Non-positive paging values become page 1 of 25; page 3 of 25 then skips 50 rows.
            if (pageSize <= 0) pageSize = 25;
            if (pageNumber <= 0) pageNumber = 1;

            // The outer SELECT sorts on the inner aliases, which is why the order text quotes
            // column names. The LATERAL subquery picks one address per contact: the one of the
            // preferred type first, then the primary one, then the lowest xSeq; LEFT JOIN keeps
            // contacts with no address (xAddress then ''). count(*) OVER () runs before LIMIT, so
            // every returned row holds the total number of matches. The search matches names,
            // company, or any of the contact's display or canonical addresses.
            var dt = Query(
                @"SELECT * FROM (
                    SELECT c.xContactID AS ""xContactID"", c.xContactTypeID AS ""xContactTypeID"", c.xContactTypeID AS ""xContactType"",
                           c.xDisplayName AS ""xDisplayName"", c.xFirstName AS ""xFirstName"", c.xMiddleName AS ""xMiddleName"",
                           c.xLastName AS ""xLastName"", c.xCompanyName AS ""xCompanyName"", c.xDescription AS ""xDescription"",
                           c.xVisibilityID AS ""xVisibilityID"", COALESCE(a.xAddressTypeID, c.xPreferAddressTypeID) AS ""xAddressTypeID"",
                           COALESCE(a.xDisplayAddress, '') AS ""xAddress"", COALESCE(a.xDisplayAddress, '') AS ""xPreferAddress"",
                           COALESCE(o.xUserName, '') AS ""xOwnerUserName"", c.xCrDate AS ""xCrDate"",
                           count(*) OVER () AS ""xTotal""
                    FROM dbo.fxtb_Contacts c JOIN dbo.fxtb_AddrBooks b ON b.xAddrBookID = c.xAddrBookID
                    LEFT JOIN dbo.fxtb_Users o ON o.xUserID = b.xUserID
                    LEFT JOIN LATERAL (SELECT ad.xAddressTypeID, ad.xDisplayAddress FROM dbo.fxtb_Contacts_Addresses ad
                                       WHERE ad.xContactID = c.xContactID
                                       ORDER BY (ad.xAddressTypeID = c.xPreferAddressTypeID) DESC, ad.xIsPrimary DESC, ad.xSeq
                                       LIMIT 1) a ON true
                    WHERE " + where + @" AND NOT c.xIsGrpViewOnly
                      AND (@search = '' OR c.xDisplayName ILIKE @like OR c.xFirstName ILIKE @like OR c.xLastName ILIKE @like
                           OR c.xCompanyName ILIKE @like
                           OR EXISTS (SELECT 1 FROM dbo.fxtb_Contacts_Addresses s WHERE s.xContactID = c.xContactID AND (s.xDisplayAddress ILIKE @like OR s.xCanonicalAddress ILIKE @like)))
                  ) q ORDER BY " + order + " LIMIT @size OFFSET @skip",
                parameters.Concat(new[] { P("@search", (search ?? string.Empty).Trim()), P("@like", "%" + (search ?? string.Empty).Trim() + "%"),
                P("@size", pageSize), P("@skip", (pageNumber - 1) * pageSize) }).ToArray());

            // The total is taken from the first row before xTotal is removed below; reversing the
            // two steps would lose it.
            if (dt.Rows.Count > 0)
            {
                // All rows carry the same window count, so the first row is enough.
                ItemCount = Convert.ToInt32(dt.Rows[0]["xTotal"]);
            }
            else if (pageNumber > 1)
            {
                // Past the last page: count the rows so the page can go back to the first one.
                ItemCount = ContactPage(where, 1, int.MaxValue / 2, null, OrderBy.None, search, parameters).Rows.Count;
            }
            else ItemCount = 0;
            // xTotal is a helper column only; removing it keeps it out of the grid's columns.
            dt.Columns.Remove("xTotal");
            // On the recount path above, the inner call sets ItemCount from its own xTotal and the
            // outer one then sets it to that call's row count, the same number: 40 matches at page
            // 3 of 25 skip 50, return nothing, and the recount from row 0 gives 40.
            return dt;
        }

        /// <summary>The contacts an external address book of a domain reads from its source, with the
        /// grid's columns that the source's query does not name left empty.</summary>
        public DataTable GetExtDmnABContactDt(int addrBookID, string filter)
        {
            // ExtBook throws AddrBookNotFound unless the book is external and among the visible
            // books, so no source is read for any other book.
            var book = ExtBook(addrBookID);
            // The acting user's name, read by @uid, is passed with the filter to ReadExtSource,
            // which returns the source's own columns.
            var dt = new UserManager(_userID, null, _conn).ReadExtSource(book,
                Query("SELECT xUserName FROM dbo.fxtb_Users WHERE xUserID = @uid").Rows[0][0].ToString(), filter);
            // Columns are added only when missing, so values the source already returns are kept;
            // xSeq is an int, the others are strings.
            foreach (var col in new[] { "xDisplayName", "xCompanyName", "xAddress", "xAddressTypeID", "xNotifyAddress", "xSeq" })
                if (!dt.Columns.Contains(col)) dt.Columns.Add(col, col == "xSeq" ? typeof(int) : typeof(string));
            // xSeq is renumbered 0, 1, 2… in the order the source returned the rows, replacing any
            // xSeq the source gave.
            for (int i = 0; i < dt.Rows.Count; i++) dt.Rows[i]["xSeq"] = i;
            return dt;
        }

        /// <summary>As GetExtDmnABContactDt, the rows of one kind of address only (addrTypeID 0: all).</summary>
        public DataTable GetExtDmnABContactDt(int addrBookID, string filter, int addrTypeID)
        {
            // Starts from the padded table of the two-argument overload and adds the recipient
            // picker's columns, all as strings.
            var dt = GetExtDmnABContactDt(addrBookID, filter);
            foreach (var col in new[] { "xCanonicalAddress", "xDisplayAddress", "xIsRRSOn", "xIsRRFOn", "xContactID", "xAddressID", "xContactTypeID", "xSelectableContact" })
                if (!dt.Columns.Contains(col)) dt.Columns.Add(col, typeof(string));
            // DBNull.ToString() is empty, so a null and an empty value both count as missing here.
            foreach (DataRow r in dt.Rows)
            {
                // A row without an address type is taken as a fax address.
                if (r["xAddressTypeID"].ToString().Length == 0) r["xAddressTypeID"] = ((int)Entity.Enum.AddressTypes.Fax).ToString();
                // Without its own canonical or display address, a row uses xAddress for both.
                if (r["xCanonicalAddress"].ToString().Length == 0) r["xCanonicalAddress"] = r["xAddress"];
                if (r["xDisplayAddress"].ToString().Length == 0) r["xDisplayAddress"] = r["xAddress"];
            }
            // Zero or a negative type returns every row; the defaults above are filled in either
            // way.
            if (addrTypeID <= 0) return dt;
            // Clone copies only the schema; ImportRow then copies each matching row. Types are
            // compared as text, so type 2 matches the cell "2".
            var result = dt.Clone();
            foreach (DataRow r in dt.Rows) if (r["xAddressTypeID"].ToString() == addrTypeID.ToString()) result.ImportRow(r);
            return result;
        }

        public DataTable GetExchContactsDt(string addrBookID, int addrTypeID)
        {
            // A null ID string converts to 0, and a non-numeric one makes Convert.ToInt32 throw a
            // FormatException.
            return GetExtDmnABContactDt(Convert.ToInt32(addrBookID), string.Empty, addrTypeID);
        }

        /// <summary>A page of the addresses of a book's contacts (one row an address; a contact group
        /// one row, its xAddressID the group's ID negated), of one kind (addrTypeID 0: all), sorted.</summary>
        public DataTable GetMsgContactAddrDt(int pageNumber, int pageSize, string orderByField, OrderBy orderBySort, int addrBookID, string search, int addrTypeID)
        {
            // All matching rows are read at once (type and search filtered in SQL); sorting and
            // paging then happen in memory, so ItemCount is the total before paging.
            var dt = ContactAddrRows("c.xAddrBookID = @ab AND c.xAddrBookID IN " + VisibleBooksSql, addrTypeID, search, P("@ab", addrBookID));
            ItemCount = dt.Rows.Count;
            // Besides the contact columns, this grid may also sort on the "Name <address>" text
            // and on the display address.
            string column = ContactSortColumns.Concat(new[] { "xSelectableContact", "xDisplayAddress" })
                .FirstOrDefault(c => string.Equals(c, (orderByField ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));
            // DataTable.Select with an empty filter returns all rows; a sort such as "xDisplayName
            // DESC" reorders them, and an empty sort keeps the SQL order (lower name, then
            // xAddressID).
            var rows = dt.Select(string.Empty, column == null || orderBySort == OrderBy.None ? string.Empty : column + (orderBySort == OrderBy.DESC ? " DESC" : " ASC"));
            var page = dt.Clone();
            if (pageSize <= 0) pageSize = 25;
            // Page 2 of 25 skips 25 rows and takes 25; page 0 or below counts as page 1. A page
            // past the end is empty while ItemCount still holds the total.
            foreach (var r in rows.Skip((Math.Max(pageNumber, 1) - 1) * pageSize).Take(pageSize)) page.ImportRow(r);
            return page;
        }

        /// <summary>The addresses of the contacts others of the user's domain share (as GetMsgContactAddrDt, all rows).</summary>
        public DataTable GetSharedContactAddrDt(int addrTypeID = 0)
        {
            // Books are taken from users other than @uid in the same domain; ItemCount is not set
            // and no search applies, so every address row comes back.
            return ContactAddrRows(@"c.xAddrBookID IN (SELECT b.xAddrBookID FROM dbo.fxtb_AddrBooks b JOIN dbo.fxtb_Users o ON o.xUserID = b.xUserID
                                      WHERE b.xUserID <> @uid AND o.xDomainID = (SELECT xDomainID FROM dbo.fxtb_Users WHERE xUserID = @uid))
                                     AND c.xVisibilityID IN (2, 3)", addrTypeID, string.Empty);
        }

        /// <summary>
        /// The recipients a broadcast offers from a list ("id|kind", see ObjRetrieval.GetBroadcastAddrBooks):
        /// the addresses of a book of the user (kind 0) or of its domain (4), an external book's rows
        /// (FAX_ADDR_BOOK, filter: the text they must hold), or the rows of imported CSV files (id 0,
        /// kinds of BL.Data.AddBookType; filter: the delimiter, COMMA, SEMICOLON, TAB or the character).
        /// A CSV file has a header row and then Name, Company, Address (and, but for a phonebook, a
        /// notification e-mail); a phonebook's further columns are tracking keys of the user's domain by label.
        /// </summary>
        public DataTable GetFaxAddrDt(string selectedValue, string filter, List<byte[]> files)
        {
            // "12|4" gives id 12 and kind 4; with no "|" the kind is 0. A null or empty value
            // gives an empty id, which Convert.ToInt32 rejects with a FormatException.
            var parts = (selectedValue ?? string.Empty).Split('|');
            int id = Convert.ToInt32(parts[0]), kind = parts.Length > 1 ? Convert.ToInt32(parts[1]) : 0;
            DataTable dt;
            // Id 0 with one of the four CSV kinds reads the uploaded files; null files act as no
            // files, giving an empty table with the kind's columns.
            if (id == 0 && (kind == (int)BL.Data.AddBookType.FAX_ADDR_BOOK || kind == (int)BL.Data.AddBookType.EMAIL_ADDR_BOOK
                || kind == (int)BL.Data.AddBookType.PHONEBOOK_ADDR_BOOK || kind == (int)BL.Data.AddBookType.FAXFORWARD_ADDR_BOOK))
                return CsvRows(kind, filter, files ?? new List<byte[]>());
            // With a non-zero id, FAX_ADDR_BOOK means an external book; any other kind reads the
            // visible book's contact addresses.
            if (kind == (int)BL.Data.AddBookType.FAX_ADDR_BOOK)
            {
                // Type 0 keeps the external rows of every address type; the filter is the text the
                // source is asked to match.
                dt = GetExtDmnABContactDt(id, filter, 0);
                // External rows get these flags as string columns, possibly empty; empty becomes
                // "False", as bool.ToString() writes it.
                foreach (DataRow r in dt.Rows)
                    foreach (var col in new[] { "xIsRRSOn", "xIsRRFOn" }) if (r[col].ToString().Length == 0) r[col] = "False";
            }
            else dt = ContactAddrRows("c.xAddrBookID = @ab AND c.xAddrBookID IN " + VisibleBooksSql, 0, string.Empty, P("@ab", id));
            // Both paths have an xNotifyAddress column (from the SQL or added as padding); its
            // value is copied into xNotifyAddr, the name GetGroupContactDt also uses.
            dt.Columns.Add("xNotifyAddr", typeof(string));
            foreach (DataRow r in dt.Rows) r["xNotifyAddr"] = dt.Columns.Contains("xNotifyAddress") ? r["xNotifyAddress"] : string.Empty;
            return dt;
        }

        private DataTable CsvRows(int kind, string delimiter, List<byte[]> files)
        {
            // One separator, from the delimiter text, splits both the header and each data line.
            var sep = new[] { Separator(delimiter) };
            // A phonebook gets tracking columns instead of notification fields; an e-mail kind
            // parses addresses as e-mail, all others as telephone numbers.
            bool phonebook = kind == (int)BL.Data.AddBookType.PHONEBOOK_ADDR_BOOK, email = kind == (int)BL.Data.AddBookType.EMAIL_ADDR_BOOK;
            var dt = new DataTable();
            // A phonebook has only sequence, name, company and display address; the other kinds
            // also carry canonical address, type, notification address and the two receipt flags.
            foreach (var col in phonebook ? new[] { "xSeq", "xDisplayName", "xCompanyName", "xDisplayAddress" }
                                          : new[] { "xSeq", "xDisplayName", "xCompanyName", "xDisplayAddress", "xCanonicalAddress", "xAddressTypeID", "xNotifyAddress", "xIsRRSOn", "xIsRRFOn" })
                dt.Columns.Add(col, col == "xSeq" ? typeof(int) : typeof(string));
            // The domain's active tracking configurations, keyed by lower-cased label so headers
            // match in any case. Two active labels equal after lower-casing make ToDictionary
            // throw an ArgumentException.
            var keys = Query("SELECT xTrackCfgID, xDisplayLabel FROM dbo.fxtb_TrackCfgs WHERE xIsActive AND xDomainID = (SELECT xDomainID FROM dbo.fxtb_Users WHERE xUserID = @uid)")
                .Rows.Cast<DataRow>().ToDictionary(r => r["xDisplayLabel"].ToString().ToLowerInvariant(), r => r["xTrackCfgID"].ToString());
            foreach (var file in files)
            {
                // Lines may end in CRLF or LF; blank lines are dropped, so they neither become
                // rows nor fail the field check.
                var lines = System.Text.Encoding.UTF8.GetString(file).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                // An empty file adds nothing; the next file is read.
                if (lines.Length == 0) continue;
                // Header cells are trimmed before they are matched to labels.
                var header = lines[0].Split(sep, StringSplitOptions.None).Select(h => h.Trim()).ToArray();
                var trackCols = new Dictionary<int, string>();
                // Only for a phonebook, from the fourth column on: a header that matches an active
                // label becomes a string column. Example: with the label "po number", the header
                // "Name,Company,Fax,PO Number" adds column "PO Number", and field 3 of each line
                // goes into it.
                for (int c = 3; phonebook && c < header.Length; c++)
                    if (keys.ContainsKey(header[c].ToLowerInvariant()) && !dt.Columns.Contains(header[c]))
                    {
                        // The tracking configuration's ID rides on the column as the extended
                        // property ConfigID, so whoever reads the table can map the column back to
                        // its configuration.
                        dt.Columns.Add(header[c], typeof(string)).ExtendedProperties["ConfigID"] = keys[header[c].ToLowerInvariant()];
                        trackCols[c] = header[c];
                    }
                for (int l = 1; l < lines.Length; l++)
                {
                    // Fields are trimmed; lines are split on the separator only, with no quoting
                    // rules.
                    var f = lines[l].Split(sep, StringSplitOptions.None).Select(v => v.Trim()).ToArray();
                    if (f.Length < 3) throw new FXCException(ErrorCodes.ImportLineInvalid, string.Format("Line {0} of the file has fewer than 3 fields.", l + 1), true);
                    // The third field is the address; EmailParser is given an empty second
                    // argument, TelcoParser only the address.
                    BL.UT.Parser.AddrParser a = email ? (BL.UT.Parser.AddrParser)new BL.UT.Parser.EmailParser(f[2], string.Empty) : new BL.UT.Parser.TelcoParser(f[2]);
                    // An address the parser rejects also stops the import, with the parser's
                    // ErrorInfo in the message.
                    if (!a.IsValid) throw new FXCException(ErrorCodes.ImportLineInvalid, string.Format("Line {0}: {1}", l + 1, a.ErrorInfo), true);
                    var row = dt.NewRow();
                    // xSeq counts from 1 across all files: two rows in the first file get 1 and 2,
                    // and the second file starts at 3.
                    row["xSeq"] = dt.Rows.Count + 1;
                    row["xDisplayName"] = f[0];
                    row["xCompanyName"] = f[1];
                    // The parser's display form is stored, not the raw field.
                    row["xDisplayAddress"] = a.DisplayAddr;
                    // For the non-phonebook kinds the fourth field is a notification address, and
                    // both receipt flags read "True" when it is present and non-empty, otherwise
                    // "False".
                    if (!phonebook)
                    {
                        row["xCanonicalAddress"] = a.CanonicalAddr;
                        // The type follows the kind: e-mail for the e-mail book, fax for the
                        // others.
                        row["xAddressTypeID"] = (email ? (int)Entity.Enum.AddressTypes.Email : (int)Entity.Enum.AddressTypes.Fax).ToString();
                        row["xNotifyAddress"] = f.Length > 3 ? f[3] : string.Empty;
                        row["xIsRRSOn"] = row["xIsRRFOn"] = (f.Length > 3 && f[3].Length > 0).ToString();
                    }
                    // A line shorter than a tracking column's index leaves that column empty.
                    foreach (var t in trackCols) row[t.Value] = t.Key < f.Length ? f[t.Key] : string.Empty;
                    dt.Rows.Add(row);
                }
            }
            return dt;
        }

        /// <summary>Rows of contacts' addresses (c the contact) for the recipient picker, by name.</summary>
        private DataTable ContactAddrRows(string where, int addrTypeID, string search, params InputDataParameter[] parameters)
        {
            // The first branch gives one row per address of the requested type (0: all).
            // xNotifyAddress joins the contact's other type 1 addresses in xSeq order as
            // "a##||b##". The second branch adds, only when the type is 0, one row per contact of
            // type 2 with xAddressID set to the negated contact ID and empty address fields. The
            // search applies to the union's name, company and display address, and rows sort by
            // lower name and then xAddressID, so a negative ID comes before that name's addresses.
            return Query(
                @"SELECT * FROM (
                    SELECT a.xAddressID AS ""xAddressID"", c.xContactID AS ""xContactID"", c.xContactTypeID AS ""xContactTypeID"",
                           c.xDisplayName AS ""xDisplayName"", c.xCompanyName AS ""xCompanyName"", a.xAddressTypeID AS ""xAddressTypeID"",
                           a.xCanonicalAddress AS ""xCanonicalAddress"", a.xDisplayAddress AS ""xDisplayAddress"", c.xIsRRSOn AS ""xIsRRSOn"",
                           c.xIsRRFOn AS ""xIsRRFOn"",
                           COALESCE((SELECT string_agg(n.xDisplayAddress || '##', '||' ORDER BY n.xSeq) FROM dbo.fxtb_Contacts_Addresses n
                                     WHERE n.xContactID = c.xContactID AND n.xAddressTypeID = 1 AND n.xAddressID <> a.xAddressID), '') AS ""xNotifyAddress"",
                           c.xDisplayName || ' <' || a.xDisplayAddress || '>' AS ""xSelectableContact"", a.xDisplayAddress AS ""xAddress"", 0 AS ""xSeq""
                    FROM dbo.fxtb_Contacts c JOIN dbo.fxtb_Contacts_Addresses a ON a.xContactID = c.xContactID
                    WHERE " + where + @" AND NOT c.xIsGrpViewOnly AND (@type = 0 OR a.xAddressTypeID = @type)
                    UNION ALL
                    SELECT -c.xContactID, c.xContactID, c.xContactTypeID, c.xDisplayName, c.xCompanyName, 0, '', '', c.xIsRRSOn, c.xIsRRFOn, '',
                           c.xDisplayName, '', 0
                    FROM dbo.fxtb_Contacts c WHERE " + where + @" AND c.xContactTypeID = 2 AND @type = 0
                  ) q WHERE @search = '' OR q.""xDisplayName"" ILIKE @like OR q.""xCompanyName"" ILIKE @like OR q.""xDisplayAddress"" ILIKE @like
                  ORDER BY lower(q.""xDisplayName""), q.""xAddressID""",
                parameters.Concat(new[] { P("@type", addrTypeID), P("@search", (search ?? string.Empty).Trim()), P("@like", "%" + (search ?? string.Empty).Trim() + "%") }).ToArray());
        }

        /// <summary>An Exchange address book's contacts (its source is read as any external book's).</summary>
        public DataTable GetExchContactsDt(string addrBookID)
        {
            // Unlike the type-filtering overload, this returns the source rows with only the base
            // padding, without the picker columns.
            return GetExtDmnABContactDt(Convert.ToInt32(addrBookID), string.Empty);
        }

        private AddrBook ExtBook(int addrBookID)
        {
            // A book that is not external or not visible throws AddrBookNotFound, so callers never
            // read the source of such a book.
            if (Query("SELECT 1 FROM dbo.fxtb_AddrBooks WHERE xAddrBookID = @ab AND xIsAddrBookExt AND xAddrBookID IN " + VisibleBooksSql,
                    P("@ab", addrBookID)).Rows.Count == 0)
                throw new FXCException(ErrorCodes.AddrBookNotFound, "The address book does not exist.", false);
            // The book's settings are loaded with the same user and connection this instance was
            // built with.
            return new ObjRetrieval(_userID, _conn).GetDomainAddrBook(addrBookID);
        }

        /// <summary>The members of a contact group: each an address of a contact, in order, with the
        /// contact's other e-mail addresses as its notification addresses ("address##||...").</summary>
        public DataTable GetGroupContactDt(long grpID)
        {
            // Members come from the member table in their stored xSeq order; the group's own book
            // must be visible, or no rows come back. xNotifyAddr has the same "a##||b##" form as
            // ContactAddrRows builds.
            return Counted(Query(
                @"SELECT a.xAddressID AS ""xAddressID"", c.xContactID AS ""xContactID"", c.xIsRRSOn AS ""xIsRRSOn"", c.xIsRRFOn AS ""xIsRRFOn"",
                         c.xDisplayName AS ""xDisplayName"", c.xCompanyName AS ""xCompanyName"", a.xDisplayAddress AS ""xDisplayAddress"",
                         a.xAddressTypeID AS ""xAddressTypeID"", m.xSeq AS ""xSeq"",
                         COALESCE((SELECT string_agg(n.xDisplayAddress || '##', '||' ORDER BY n.xSeq) FROM dbo.fxtb_Contacts_Addresses n
                                   WHERE n.xContactID = c.xContactID AND n.xAddressTypeID = 1 AND n.xAddressID <> a.xAddressID), '') AS ""xNotifyAddr""
                  FROM dbo.fxtb_Contacts_GrpMembers m
                  JOIN dbo.fxtb_Contacts g ON g.xContactID = m.xGroupID
                  JOIN dbo.fxtb_Contacts_Addresses a ON a.xAddressID = m.xAddressID
                  JOIN dbo.fxtb_Contacts c ON c.xContactID = a.xContactID
                  WHERE m.xGroupID = @grp AND g.xAddrBookID IN " + VisibleBooksSql + " ORDER BY m.xSeq", P("@grp", grpID)));
        }

        public DataTable GetDmnDocFolderDt(long domainID)
        {
            // Each of the domain's document folders with its document count, cast to Int32.
            return Counted(Query(
                @"SELECT f.xFolderID AS ""xFolderID"", f.xFolderName AS ""xFolderName"", f.xDescription AS ""xDescription"",
                         (SELECT count(*) FROM dbo.fxtb_Documents d WHERE d.xFolderID = f.xFolderID)::int AS ""xDocCount"",
                         f.xCrDate AS ""xCrDate""
                  FROM dbo.fxtb_DocFolders f WHERE f.xDomainID = @dmn ORDER BY lower(f.xFolderName)", P("@dmn", domainID)));
        }

        public DataTable GetDomainCustomDialRuleDt(long domainID)
        {
            // CheckDomain runs before any rows are read; the same order holds in the other methods
            // that call it.
            CheckDomain(domainID);
            return Counted(Query(
                @"SELECT xCustomID AS ""xCustomID"", xSeq AS ""xSeq"", xDialString AS ""xDialString"",
                         COALESCE(xReplaceWith, '') AS ""xReplaceWith"", COALESCE(xAppendWith, '') AS ""xAppendWith"", xIsActive AS ""xIsActive""
                  FROM dbo.fxtb_Domains_CustomRules WHERE xDomainID = @dmn ORDER BY xSeq", P("@dmn", domainID)));
        }

        public DataTable GetIBRouteDtByDomain(long domainID, string search)
        {
            CheckDomain(domainID);
            // The inner SELECT computes each route's destination domain (the target user's or
            // group's) as dmn so the outer WHERE can keep routes whose destination domain is a
            // child of the given one in the joints table. The search matches the raw route string
            // or the destination name and is passed without trimming.
            return Counted(Query(
                @"SELECT * FROM (SELECT r.xIBRouteID AS ""xIBRouteID"", r.xPriority AS ""xPriority"", r.xRouteByString AS ""xRouteByString"",
                         r.xDestTypeID AS ""xDestTypeID"", r.xDestExprID AS ""xDestExprID"",
                         COALESCE(u.xUserName, g.xUserGrpName, '') AS ""xDestExpr"", COALESCE(u.xDomainID, g.xDomainID) AS dmn,
                         r.xIsActive AS ""xIsActive"", r.xIsRestrict AS ""xIsRestrict"", r.xValidDay AS ""xValidDay"",
                         r.xValidBeginTime AS ""xValidBeginTime"", r.xValidEndTime AS ""xValidEndTime""
                  FROM dbo.fxtb_IBRoutes r" + RouteDestJoinSql + @") x
                  WHERE dmn IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WHERE xJntParentDomainID = @dmn)
                    AND (@search = '' OR ""xRouteByString"" ILIKE '%' || @search || '%' OR ""xDestExpr"" ILIKE '%' || @search || '%')
                  ORDER BY ""xPriority"", ""xIBRouteID""", P("@dmn", domainID), P("@search", search)));
        }

        public DataTable GetActiveBlackListPubDt(string search)
        {
            // Only active publications; each subscriber count includes only users whose domain is
            // among those ScopeSql selects.
            return Counted(Query(
                @"SELECT p.xBLpID AS ""xBLpID"", p.xBLpName AS ""xBLpName"", p.xDescription AS ""xDescription"", p.xMsgTypeID AS ""xMsgTypeID"",
                         p.xCreator AS ""xCreator"", (SELECT count(*) FROM dbo.fxtb_BlackListSubs s JOIN dbo.fxtb_Users u ON u.xUserID = s.xUserID
                                                      WHERE s.xBLpID = p.xBLpID AND u.xDomainID IN " + ScopeSql + @")::int AS ""xSubsCount""
                  FROM dbo.fxtb_BlackListPubs p
                  WHERE p.xIsActive AND (@search = '' OR p.xBLpName ILIKE '%' || @search || '%' OR p.xDescription ILIKE '%' || @search || '%')
                  ORDER BY lower(p.xBLpName)", P("@search", search)));
        }

        public DataTable GetUserRouteSetting()
        {
            // Routes that target @uid directly or one of the groups @uid belongs to, in priority
            // order.
            var dt = Query(
                @"SELECT r.xIBRouteID AS ""xIBRouteID"", r.xPriority AS ""xPriority"", r.xRouteByString AS ""xRouteByString"",
                         r.xDestTypeID AS ""xDestTypeID"", COALESCE(u.xUserName, g.xUserGrpName, '') AS ""xDestExpr"", r.xIsActive AS ""xIsActive"",
                         r.xIsRestrict AS ""xIsRestrict"", r.xValidDay AS ""xValidDay"", r.xValidBeginTime AS ""xValidBeginTime"", r.xValidEndTime AS ""xValidEndTime""
                  FROM dbo.fxtb_IBRoutes r" + RouteDestJoinSql + @"
                  WHERE u.xUserID = @uid OR g.xUserGrpID IN (SELECT xUserGrpID FROM dbo.fxtb_UserGroups_Members WHERE xUserID = @uid)
                  ORDER BY r.xPriority, r.xIBRouteID");
            // The stored route string is replaced by RouteExpr's text before the rows are counted
            // and returned.
            foreach (DataRow row in dt.Rows) row["xRouteByString"] = RouteExpr((string)row["xRouteByString"]);
            return Counted(dt);
        }

        /// <summary>
        /// The sort names a document grid may send; anything else falls back to document name
        /// order.
        /// </summary>
        private static readonly string[] DocSortColumns =
            { "xDocumentID", "xDocName", "xDocTypeID", "xDescription", "xDocFileExt", "xVisibilityID", "xOwnBy", "xCrDate", "xModDate" };

        public DataTable GetDocumentDt(int pageNumber, int pageSize, string orderByField, OrderBy orderBySort, int folderID, string search)
        {
            // The folder must belong to @uid's domain, and only documents with no owner or owned
            // by @uid are listed.
            return DocumentPage(@"d.xFolderID = @fid AND f.xDomainID = (SELECT xDomainID FROM dbo.fxtb_Users WHERE xUserID = @uid)
                                  AND (d.xUserID IS NULL OR d.xUserID = @uid)", pageNumber, pageSize, orderByField, orderBySort, search, P("@fid", folderID));
        }

        public DataTable GetSharedDocumentDt(int pageNumber, int pageSize, string orderByField, OrderBy orderBySort, string search)
        {
            // Documents with a NULL owner fail d.xUserID <> @uid, so only other users' documents
            // appear: visibility 3 from any domain, visibility 2 only from @uid's domain.
            return DocumentPage(@"d.xUserID <> @uid AND (d.xVisibilityID = 3 OR (d.xVisibilityID = 2
                                  AND f.xDomainID = (SELECT xDomainID FROM dbo.fxtb_Users WHERE xUserID = @uid)))", pageNumber, pageSize, orderByField, orderBySort, search);
        }

        private DataTable DocumentPage(string where, int pageNumber, int pageSize, string orderByField, OrderBy orderBySort, string search,
            params DL.DC.InputDataParameter[] parameters)
        {
            // Works as ContactPage does: a whitelisted column or the default lower(name) order,
            // with xDocumentID as the last key for stable pages.
            string column = DocSortColumns.FirstOrDefault(c => string.Equals(c, (orderByField ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));
            string order = column == null || orderBySort == OrderBy.None
                ? @"lower(""xDocName""), ""xDocumentID"""
                : string.Format(@"""{0}"" {1}, ""xDocumentID""", column, orderBySort == OrderBy.DESC ? "DESC" : "ASC");
            if (pageSize <= 0) pageSize = 25;
            if (pageNumber <= 0) pageNumber = 1;
            // The caller's parameters come first and the search, pattern and paging values are
            // appended to them.
            var p = new List<DL.DC.InputDataParameter>(parameters)
            {
                P("@search", (search ?? string.Empty).Trim()), P("@like", "%" + (search ?? string.Empty).Trim() + "%"), P("@size", pageSize),
                P("@skip", (pageNumber - 1) * pageSize)
            };
            // count(*) OVER () gives each returned row the total before LIMIT/OFFSET, as in
            // ContactPage.
            var dt = Query(
                @"SELECT * FROM (
                    SELECT d.xDocumentID AS ""xDocumentID"", d.xDocName AS ""xDocName"", d.xDocTypeID AS ""xDocTypeID"", d.xDescription AS ""xDescription"",
                           d.xDocFileExt AS ""xDocFileExt"", d.xVisibilityID AS ""xVisibilityID"", COALESCE(u.xUserName, '') AS ""xOwnBy"",
                           d.xCrDate AS ""xCrDate"", d.xModDate AS ""xModDate"", count(*) OVER () AS ""xTotal""
                    FROM dbo.fxtb_Documents d JOIN dbo.fxtb_DocFolders f ON f.xFolderID = d.xFolderID
                    LEFT JOIN dbo.fxtb_Users u ON u.xUserID = d.xUserID
                    WHERE " + where + @" AND (@search = '' OR d.xDocName ILIKE @like OR d.xDescription ILIKE @like)
                  ) q ORDER BY " + order + " LIMIT @size OFFSET @skip", p.ToArray());
            // An empty page after page 1 recounts from row 0 so the grid can learn the real total;
            // an empty first page means 0 matches.
            ItemCount = dt.Rows.Count > 0 ? Convert.ToInt32(dt.Rows[0]["xTotal"])
                : pageNumber > 1 ? DocumentPage(where, 1, int.MaxValue / 2, null, OrderBy.None, search, parameters).Rows.Count : 0;
            // The total is read before xTotal is removed, which keeps the helper column out of the
            // grid.
            dt.Columns.Remove("xTotal");
            return dt;
        }

        public DataTable GetUserDelgProfileDt()
        {
            // @uid's delegation profiles, each permission column aliased without its xAllow
            // prefix, plus each profile's delegatee count as an Int32.
            return Counted(Query(
                @"SELECT p.xProfileID AS ""xProfileID"", p.xProfileName AS ""xProfileName"", p.xDescription AS ""xDescription"", p.xAllowSend AS ""xSend"",
                         p.xAllowMoveToTrash AS ""xMoveToTrash"", p.xAllowForwardToUser AS ""xForwardToUser"", p.xAllowForwardToFax AS ""xForwardToFax"",
                         p.xAllowPrint AS ""xPrint"", p.xAllowResendMessage AS ""xResendMsg"", p.xAllowRetryFailed AS ""xRetryFailed"",
                         p.xAllowAssign AS ""xAssign"", p.xAllowDelete AS ""xDelete"", p.xAllowApproval AS ""xApproval"", p.xAllowTracking AS ""xTracking"",
                         p.xAllowPersonalFolder AS ""xPersonalFolder"",
                         (SELECT count(*) FROM dbo.fxtb_DelgProfiles_Delegatees d WHERE d.xProfileID = p.xProfileID)::int AS ""xDelegateeCount""
                  FROM dbo.fxtb_DelgProfiles p WHERE p.xUserID = @uid ORDER BY lower(p.xProfileName)"));
        }

        public DataTable GetDelegateeDt(int profileID)
        {
            // p.xUserID = @uid returns rows only for a profile that @uid owns; any other profile
            // ID gives an empty table.
            return Counted(Query(
                @"SELECT d.xAssignID AS ""xAssignID"", u.xUserID AS ""xUserID"", u.xUserName AS ""xUserName"", u.xDisplayName AS ""xDisplayName"",
                         m.xDomainName AS ""xDomainName""
                  FROM dbo.fxtb_DelgProfiles_Delegatees d JOIN dbo.fxtb_DelgProfiles p ON p.xProfileID = d.xProfileID
                  JOIN dbo.fxtb_Users u ON u.xUserID = d.xUserID JOIN dbo.fxtb_Domains m ON m.xDomainID = u.xDomainID
                  WHERE d.xProfileID = @id AND p.xUserID = @uid ORDER BY lower(u.xUserName)", P("@id", profileID)));
        }

        public DataTable GetUnassignedDelegateeDt(long domainID, string search)
        {
            // The delegator is the user this instance was created for.
            return GetUnassignedDelegateeDt(_userID, domainID, search);
        }

        public DataTable GetUnassignedDelegateeDt(long delegatorID, long domainID, string search)
        {
            // Active users of the domain other than the delegator who are not already delegatees
            // in any of the delegator's profiles.
            return Counted(Query(
                @"SELECT u.xUserID AS ""xUserID"", u.xUserName AS ""xUserName"", u.xDisplayName AS ""xDisplayName"" FROM dbo.fxtb_Users u
                  WHERE u.xDomainID = @dmn AND u.xIsActive AND u.xUserID <> @owner
                    AND NOT EXISTS (SELECT 1 FROM dbo.fxtb_DelgProfiles_Delegatees d JOIN dbo.fxtb_DelgProfiles p ON p.xProfileID = d.xProfileID
                                    WHERE p.xUserID = @owner AND d.xUserID = u.xUserID)
                    AND (@search = '' OR u.xUserName ILIKE '%' || @search || '%' OR u.xDisplayName ILIKE '%' || @search || '%')
                  ORDER BY lower(u.xUserName)", P("@owner", delegatorID), P("@dmn", domainID), P("@search", search)));
        }

        public DataTable GetIBRouteDt(string search)
        {
            // Same as GetIBRouteDtByDomain, for the domain OwnDomainID returns.
            return GetIBRouteDtByDomain(OwnDomainID(), search);
        }

        /// <summary>The target of an outbound rule or attempt (alias r): agent name and port or group name.</summary>
        private const string RouteTargetSql =
            @"COALESCE(CASE WHEN a.xServerLabel = '' THEN a.xServerName ELSE a.xServerLabel END, '') AS ""xAgentName"", r.xServerIP AS ""xServerIP"",
              CASE WHEN r.xServerType <> 1 THEN '' WHEN r.xPortID = 9999 THEN '*'
                   WHEN upper(r.xPortAssignMethod) = 'PORT' THEN (SELECT 'Port ' || c.xPortNo FROM dbo.fxtb_FaxChannels c WHERE c.xChannelID = r.xPortID)
                   ELSE (SELECT g.xChannelGrpName FROM dbo.fxtb_FaxChannelGroups g WHERE g.xChannelGrpID = r.xPortID) END AS ""xPortName"",
              r.xServerType AS ""xServerType"", r.xIsActive AS ""xIsActive""";

        public DataTable GetOBRouteDt(string search)
        {
            // Target columns come from RouteTargetSql, and a LEFT JOIN keeps routes that have no
            // agent; each route carries its number of attempts.
            var dt = Query(@"SELECT r.xOBRouteID AS ""xOBRouteID"", r.xPriority AS ""xPriority"", r.xRouteByString AS ""xRouteByString"", " + RouteTargetSql + @",
                                    (SELECT count(*) FROM dbo.fxtb_OBRoutes_Attempts t WHERE t.xOBRouteID = r.xOBRouteID)::int AS ""xAttemptCount""
                             FROM dbo.fxtb_OBRoutes r LEFT JOIN dbo.fxtb_FaxAgents a ON a.xAgentID = r.xAgentID
                             ORDER BY r.xPriority, r.xOBRouteID");
            // The search runs after RouteExpr, so it matches the readable condition rather than
            // the stored string.
            foreach (DataRow row in dt.Rows) row["xRouteByString"] = RouteExpr((string)row["xRouteByString"]);
            // The search matches the readable condition, so it is applied here.
            foreach (var row in dt.Rows.Cast<DataRow>().Where(row => !string.IsNullOrEmpty(search)
                && ((string)row["xRouteByString"] + " " + row["xAgentName"] + " " + row["xServerIP"]).IndexOf(search, StringComparison.OrdinalIgnoreCase) < 0).ToList())
                dt.Rows.Remove(row);
            // The rows to drop are collected with ToList before removal, so the collection is not
            // changed while it is being enumerated; a null or empty search drops nothing, and
            // ItemCount counts what is left.
            return Counted(dt);
        }

        public DataTable GetOBRouteAttemptDt(int obRouteID)
        {
            // lag and lead over xSeq give each attempt its neighbours, and 0 at either end: for
            // IDs 10, 11 and 12 at sequence 1, 2 and 3, ID 11 has previous 10 and next 12, while
            // ID 10 has previous 0.
            return Counted(Query(
                @"SELECT r.xAttemptID AS ""xAttemptID"", r.xSeq AS ""xSeq"", " + RouteTargetSql + @",
                         COALESCE(lag(r.xAttemptID) OVER w, 0) AS ""xPrevAttemptID"", COALESCE(lead(r.xAttemptID) OVER w, 0) AS ""xNextAttemptID""
                  FROM dbo.fxtb_OBRoutes_Attempts r LEFT JOIN dbo.fxtb_FaxAgents a ON a.xAgentID = r.xAgentID
                  WHERE r.xOBRouteID = @id WINDOW w AS (ORDER BY r.xSeq) ORDER BY r.xSeq", P("@id", obRouteID)));
        }

        public DataTable GetPrinterDt()
        {
            // Printers of the domains ScopeSql selects, with each printer's domain name.
            return Counted(Query(
                @"SELECT p.xPrinterID AS ""xPrinterID"", p.xLabel AS ""xLabel"", p.xName AS ""xName"", p.xServerName AS ""xServerName"",
                         d.xDomainName AS ""xDomainName"", p.xVisibilityID AS ""xVisibilityID"", p.xIsActive AS ""xIsActive""
                  FROM dbo.fxtb_Printers p JOIN dbo.fxtb_Domains d ON d.xDomainID = p.xDomainID
                  WHERE p.xDomainID IN " + ScopeSql + " ORDER BY lower(p.xLabel)"));
        }

        public DataTable GetBLPublicationDt(string search)
        {
            // Unlike GetActiveBlackListPubDt, inactive publications are included, each with its
            // entry count.
            return Counted(Query(
                @"SELECT p.xBLpID AS ""xBLpID"", p.xBLpName AS ""xBLpName"", p.xDescription AS ""xDescription"", p.xCreator AS ""xCreator"",
                         p.xMsgTypeID AS ""xMsgTypeID"", p.xIsActive AS ""xIsActive"",
                         (SELECT count(*) FROM dbo.fxtb_BlackListPubs_Entries e WHERE e.xBLpID = p.xBLpID)::int AS ""xEntryCount"", p.xCrDate AS ""xCrDate""
                  FROM dbo.fxtb_BlackListPubs p
                  WHERE @search = '' OR p.xBLpName ILIKE '%' || @search || '%' OR p.xDescription ILIKE '%' || @search || '%'
                  ORDER BY lower(p.xBLpName)", P("@search", search)));
        }

        public DataTable GetDocStoreDt()
        {
            // Every document store, with no domain filter, in ID order.
            return Counted(Query(
                @"SELECT xStorageID AS ""xStorageID"", xName AS ""xName"", xLabel AS ""xLabel"", xDescription AS ""xDescription"",
                         xAddrRootPath AS ""xAddrRootPath"", xIsEncrypted AS ""xIsEncrypted"" FROM dbo.fxtb_DocStores ORDER BY xStorageID"));
        }

        public DataTable GetEmailMapDt()
        {
            // The left join keeps mappings without an anonymous user, whose xAnonymousUser is then
            // ''.
            return Counted(Query(
                @"SELECT m.xMapID AS ""xMapID"", m.xExtDomain AS ""xExtDomain"", d.xDomainName AS ""xDomainName"",
                         m.xIsAllowSubDomainSearch AS ""xIsAllowSubDomainSearch"", m.xIsAllowAnonymousUser AS ""xIsAllowAnonymousUser"",
                         COALESCE(u.xUserName, '') AS ""xAnonymousUser"", m.xIsActive AS ""xIsActive""
                  FROM dbo.fxtb_EmailMaps m JOIN dbo.fxtb_Domains d ON d.xDomainID = m.xDomainID
                  LEFT JOIN dbo.fxtb_Users u ON u.xUserID = m.xAnonymousUserID
                  WHERE m.xDomainID IN " + ScopeSql + " ORDER BY lower(m.xExtDomain)"));
        }

        public DataTable GetUserDtForBLSub(long domainID, long blpID, string search)
        {
            CheckDomain(domainID);
            // Every user of the domain: xIsBLSubscriber is true when the user subscribes to the
            // given publication, and xBLsID is then the subscription's ID, otherwise 0.
            return Counted(Query(
                @"SELECT u.xUserID AS ""xUserID"", u.xUserName AS ""xUserName"", u.xDisplayName AS ""xDisplayName"",
                         s.xBLsID IS NOT NULL AS ""xIsBLSubscriber"", COALESCE(s.xBLsID, 0) AS ""xBLsID""
                  FROM dbo.fxtb_Users u LEFT JOIN dbo.fxtb_BlackListSubs s ON s.xUserID = u.xUserID AND s.xBLpID = @blp
                  WHERE u.xDomainID = @dmn AND (@search = '' OR u.xUserName ILIKE '%' || @search || '%' OR u.xDisplayName ILIKE '%' || @search || '%')
                  ORDER BY lower(u.xUserName)", P("@dmn", domainID), P("@blp", blpID), P("@search", search)));
        }

        public DataTable GetTrackConfigDt(long domainID)
        {
            CheckDomain(domainID);
            // The left join keeps configurations without a dictionary; their xDictName is ''.
            return Counted(Query(
                @"SELECT c.xTrackCfgID AS ""xTrackCfgID"", c.xDisplayLabel AS ""xDisplayLabel"", c.xDataFormat AS ""xDataFormat"",
                         c.xMinLen AS ""xMinLen"", c.xMaxLen AS ""xMaxLen"", c.xIsRequired AS ""xIsRequired"", c.xIsActive AS ""xIsActive"",
                         COALESCE(d.xDictName, '') AS ""xDictName"", c.xCrDate AS ""xCrDate""
                  FROM dbo.fxtb_TrackCfgs c LEFT JOIN dbo.fxtb_TrackDicts d ON d.xDictID = c.xDictID
                  WHERE c.xDomainID = @dmn ORDER BY lower(c.xDisplayLabel)", P("@dmn", domainID)));
        }

        public DataTable GetTrackDictionaryDt(long domainID)
        {
            CheckDomain(domainID);
            // Each of the domain's dictionaries with its entry count, cast to Int32.
            return Counted(Query(
                @"SELECT d.xDictID AS ""xDictID"", d.xDictName AS ""xDictName"", d.xVisibilityID AS ""xVisibilityID"", d.xIsActive AS ""xIsActive"",
                         (SELECT count(*) FROM dbo.fxtb_TrackDicts_Values v WHERE v.xDictID = d.xDictID)::int AS ""xEntryCount"", d.xCrDate AS ""xCrDate""
                  FROM dbo.fxtb_TrackDicts d WHERE d.xDomainID = @dmn ORDER BY lower(d.xDictName)", P("@dmn", domainID)));
        }

        public DataTable GetTrackDictEntryDt(int dictID)
        {
            // The dictionary must belong to a domain ScopeSql selects, or no entries come back.
            return Counted(Query(
                @"SELECT xDictValueID AS ""xDictValueID"", xEntryName AS ""xEntryName"", xEntryValue AS ""xEntryValue"", xEntryTypeID AS ""xEntryTypeID"",
                         xEntryAutoNumber AS ""xEntryAutoNumber"", xIncrementBy AS ""xIncrementBy""
                  FROM dbo.fxtb_TrackDicts_Values
                  WHERE xDictID = @dict AND xDictID IN (SELECT xDictID FROM dbo.fxtb_TrackDicts WHERE xDomainID IN " + ScopeSql + @")
                  ORDER BY lower(xEntryName)", P("@dict", dictID)));
        }

        private DataTable Counted(DataTable dt)
        {
            // ItemCount becomes every row the query returned; these lists are not paged.
            ItemCount = dt.Rows.Count;
            return dt;
        }
    }
}
