namespace FXC3.Entity.Uti
{
    /// <summary>How a file of users or contacts is laid out: a delimited text file (Delimited), or a
    /// table of a spreadsheet or database file (Table, TableName).</summary>
    public enum FileType
    {
        Delimited = 1,
        Table = 2
    }

    /// <summary>A file of users or contacts to import and its layout: a delimited text file (a delimiter and
    /// a header line; the default columns or those of a header file's first line), or a table.</summary>
    public abstract class ImportFile
    {
        public int FileType { get; set; }
        public byte[] ImportFileBytes { get; set; }
        public bool UseDefaultHeader { get; set; }
        public byte[] CustomHeader { get; set; }
        public string DelimiterFormat { get; set; }
        public bool HasHeader { get; set; }
        public string TableName { get; set; }
    }

    /// <summary>Users to import into a domain: the file and its layout (a delimiter and a header line,
    /// or the table; the default columns or a header file's), and the settings of each new user (role,
    /// password, external sign-in, notify flags, attachment format, preferred address, and the inbound
    /// route made from a column: its last RouteLength digits after PrefixAppendRoute, at RoutePriority).</summary>
    public class ImportUser : ImportFile
    {
        public long DomainID { get; set; }
        public int DefaultRole { get; set; }
        public string DefaultPwd { get; set; }
        public bool NOR { get; set; }
        public bool NOS { get; set; }
        public string AttachFormat { get; set; }
        public int PreferAddrTypeID { get; set; }
        public string RouteField { get; set; }
        public string PrefixAppendRoute { get; set; }
        public int RoutePriority { get; set; }
        public bool IsExtAuth { get; set; }
        public int RouteLength { get; set; }
    }

    /// <summary>Contacts to import into a user's address book (AddrBookID, or a new one named
    /// AddrBookName) and optionally a contact group (ContactGrpID, or a new one named ContactGrpName;
    /// -1: none), with their visibility, preferred address, notify flags and attachment format.</summary>
    public class ImportContact : ImportFile
    {
        public long UserID { get; set; }
        public int AddrBookID { get; set; }
        public string AddrBookName { get; set; }
        public long ContactGrpID { get; set; }
        public string ContactGrpName { get; set; }
        public string ContactGrpDesc { get; set; }
        public bool IsContactGrpViewOnly { get; set; }
        public int VisibilityID { get; set; }
        public int PreferAddrTypeID { get; set; }
        public string AttachFormat { get; set; }
        public bool NotifySendSuccess { get; set; }
        public bool NotifySendFail { get; set; }
    }
}
