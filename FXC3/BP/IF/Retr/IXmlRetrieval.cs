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

        /// <summary>A message's tree (this retrieval made with the message's ID): the message (category
        /// 0) over its deliveries, one a recipient (category 1, their transmissions loaded on expanding).</summary>
        string GetXsactList();

        /// <summary>The transmissions of a delivery (this retrieval made with its ID), category 2.</summary>
        System.Collections.Generic.List<Entity.Uti.TvNode> GetXmitList();

        /// <summary>The notifications sent about a delivery (none is kept).</summary>
        System.Collections.Generic.List<Entity.Uti.TvNode> GetNotifyList();

        System.Collections.Generic.List<Entity.Uti.TvNode> GetDomainDocFolderList();

        System.Collections.Generic.List<Entity.Uti.TvNode> GetDocumentList(int folderID);

        string GetAddrBooks();

        System.Collections.Generic.List<Entity.Uti.TvNode> GetDomainAddrBook();

        System.Collections.Generic.List<Entity.Uti.TvNode> GetExchAddrBook();
    }
}
