namespace FXC3.BP.IF.Retr
{
    /// <summary>Trees in the tree view's XML format.</summary>
    public interface IXmlRetrieval
    {
        /// <summary>
        /// The domain and its sub-domains: &lt;Tree&gt; with nested &lt;Node Text="name"
        /// Value="domain ID" ToolTip="description" Expanded="True"/&gt;, children by name.
        /// </summary>
        string GetDomainList();

        bool SetChildLoadOnDemand { get; set; }

        string GetDocFolders();

        System.Collections.Generic.List<Entity.Uti.TvNode> GetDomainDocFolderList();

        System.Collections.Generic.List<Entity.Uti.TvNode> GetDocumentList(int folderID);

        string GetAddrBooks();

        System.Collections.Generic.List<Entity.Uti.TvNode> GetDomainAddrBook();

        System.Collections.Generic.List<Entity.Uti.TvNode> GetExchAddrBook();
    }
}
