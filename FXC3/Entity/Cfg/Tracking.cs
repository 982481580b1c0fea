namespace FXC3.Entity.Cfg
{
    /// <summary>A tracking key of a domain (with its value on a message, as a TrackRec): DataFormat 1 free text, 2 alphabetic, 3 alphanumeric,
    /// 4 numeric, 5 integer, 6 decimal, 7 custom mask, 8 regular expression (CustomFormat for 7 and 8);
    /// SetDictID the dictionary it offers values from (0: none).</summary>
    public class TrackCfg : Msg.TrackRec
    {
        public long DomainID { get; set; }
        public int DataFormat { get; set; }
        public int MinLenSet { get; set; }
        public int MaxLenSet { get; set; }
        public bool IsRequired { get; set; }
        public bool IsActive { get; set; }
        public string CustomFormat { get; set; }
        public int SetDictID { get; set; }
    }

    /// <summary>A tracking dictionary of a domain.</summary>
    public class TrackDict
    {
        public int DictionaryID { get; set; }
        public long DomainID { get; set; }
        public string Name { get; set; }
        public long UserID { get; set; }
        public int VisibilityID { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>An entry of a tracking dictionary: EntryTypeID 1 a value, 2 an auto number that
    /// starts at EntryAutoNumber and grows by IncrementBy.</summary>
    public class TrackDictValue
    {
        public int DictValueID { get; set; }
        public int DictID { get; set; }
        public string EntryName { get; set; }
        public string EntryValue { get; set; }
        public int EntryTypeID { get; set; }
        public int EntryAutoNumber { get; set; }
        public int IncrementBy { get; set; }
    }
}
