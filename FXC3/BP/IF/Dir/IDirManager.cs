using System.Collections.Generic;
using System.Data;
using FXC3.Entity.Dir;
using FXC3.Entity.Doc;

namespace FXC3.BP.IF.Dir
{
    /// <summary>What administrators and users both do on address books.</summary>
    public interface IDirManager
    {
        /// <summary>Deletes the contacts (and their addresses).</summary>
        void DeleteContactList(List<long> list);

        /// <summary>Moves the contacts to another internal address book.</summary>
        void MoveContactList(List<long> list, int addrBookID);

        /// <summary>True when the external source of the address book can be reached (and its
        /// query runs); otherwise false with the reason in errMsg.</summary>
        bool TestExtConnection(AddrBook addrBook, out string errMsg);

        /// <summary>The rows the external source gives: its query, run with @UserName = usrNm,
        /// keeping the rows where some column contains filter (when one is given).</summary>
        DataTable ReadExtSource(AddrBook addrBook, string usrNm, string filter);

        /// <summary>Creates (no DocumentID: FolderID given; DomainID for an administrator's domain
        /// document, a user's own document goes to its domain) or updates a document; the file bytes or
        /// cover-page content are stored in the database.</summary>
        void SaveDocument(Document doc);

        /// <summary>Creates (no ProfileID; of entity.UserID) or updates a delegation profile; returns its ID.</summary>
        int SaveDelgProfile(DelgProfile entity);

        /// <summary>Makes the users delegatees of the delegator's profile (a user is in at most one
        /// profile of a delegator, and never its own delegatee).</summary>
        void AssignDelegateeList(int profileID, long delegatorID, List<long> userIDs);

        /// <summary>Removes one delegatee (xAssignID) from its profile.</summary>
        void UnassignDelegatee(long assignID);

        /// <summary>Imports contacts from a file into an address book, and a contact group; one result row a line.</summary>
        System.Data.DataTable ImportContact(Entity.Uti.ImportContact contact);
    }
}
