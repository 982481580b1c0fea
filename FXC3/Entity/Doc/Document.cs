namespace FXC3.Entity.Doc
{
    /// <summary>
    /// A domain document in a document folder. DocTypeID: 1 standard document, 2 cover page,
    /// 4 image. A cover page keeps its HTML in Content (read back Base64-encoded, as the cover
    /// page editor holds it); an uploaded file keeps its bytes in FileBytes.
    /// </summary>
    public class Document
    {
        public long DocumentID { get; set; }
        public long DomainID { get; set; }
        public int FolderID { get; set; }
        public string DocName { get; set; }
        public int DocTypeID { get; set; }
        public string Desc { get; set; }
        public string DocFileExt { get; set; }
        public byte[] FileBytes { get; set; }
        public string Content { get; set; }
        /// <summary>Who sees a user's document: 1 private, 2 public (its domain), 3 global.</summary>
        public int VisibilityID { get; set; }
        /// <summary>A cover page whose tokens are filled in for each recipient.</summary>
        public bool IsMerge { get; set; }
        /// <summary>Where an uploaded file was read from, and its document store (none kept: empty, 0).</summary>
        public string UploadPath { get; set; } = string.Empty;
        public long StorageID { get; set; }
    }

    /// <summary>The kinds of node in the send page's document tree: the domain's folders
    /// (FOLDER_SYSTEM), a folder, a document.</summary>
    public enum DocCategory
    {
        FOLDER_SYSTEM = 0,
        FOLDER = 1,
        DOCUMENT = 2
    }
}
