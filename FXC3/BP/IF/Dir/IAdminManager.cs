using System.Collections.Generic;
using FXC3.Entity.Cfg;
using FXC3.Entity.Dir;
using FXC3.Entity.Doc;

namespace FXC3.BP.IF.Dir
{
    /// <summary>
    /// The administrator's changes. They act only on the administrator's domain and its
    /// sub-domains; errors reach the caller as FXCException (codes in ErrorCodes).
    /// </summary>
    public interface IAdminManager : IDirManager
    {
        /// <summary>With a DomainID, updates the domain's name, description and active flag;
        /// without one, creates a sub-domain of ParentDomainID. Returns the domain's ID.</summary>
        long SaveDomain(Domain domain);

        void RenameDomain(long domainID, string domainName);

        /// <summary>Moves the domain, with its sub-domains, under another parent domain.</summary>
        void MoveDomain(long domainID, long parentDomainID);

        /// <summary>Deletes a domain that has no sub-domains and no users, with its address books,
        /// user groups, document folders and delivery templates.</summary>
        void DeleteDomain(long domainID);

        /// <summary>Creates (no AddrBookID) or updates a domain address book; returns its ID.</summary>
        int SaveDomainAddrBook(AddrBook addrBook);

        void DeleteDomainAddrBookList(List<int> addrBookIDs);

        void MoveDomainAddrBookList(List<int> addrBookIDs, long domainID);

        /// <summary>Creates (no UserID) or updates a user group and sets its members; returns its ID.</summary>
        long SaveUserGroup(User grp, List<long> memberIDs);

        void DeleteUserGroupList(List<long> groupIDs);

        void MoveUserGroupList(List<long> groupIDs, long domainID);

        /// <summary>Deletes document folders with their documents.</summary>
        void DeleteDocFolderList(List<int> folderIDs);

        void MoveDocFolderList(List<int> folderIDs, long domainID);

        /// <summary>Creates (no DocumentID; DomainID and FolderID given) or updates a domain
        /// document; the file bytes or cover-page content are stored in the database.</summary>
        void SaveDocument(Document doc);

        /// <summary>Creates (no TemplateID) or updates a delivery template with its components;
        /// returns its ID.</summary>
        long SaveTemplate(Template template);
    }
}
