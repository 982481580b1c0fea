/*
 * Settings of one document store: its root and mask paths, the account used to reach it, and an
 * IsEncrypted flag.
 */
namespace FXC3.Entity.Doc
{
    /// <summary>A document store (see fxtb_DocStores); LoginPwd in clear text here.</summary>
    public class DocStore
    {
        public int StorageID { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public string AddrRootPath { get; set; }
        public string AddrMaskPath { get; set; }
        public string LoginName { get; set; }
        public string LoginPwd { get; set; }
        public bool IsEncrypted { get; set; }
    }
}
