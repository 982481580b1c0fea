using System.Collections.Generic;
using FXC3.Entity.Dir;

namespace FXC3.BP.IF.Dir
{
    /// <summary>A user's changes.</summary>
    public interface IUserManager : IDirManager
    {
        /// <summary>Saves a domain address book (of the user's domain or its sub-domains).</summary>
        void EditDomainAddrBook(AddrBook addrBook);

        /// <summary>Changes the user's password; the current one must be given right.</summary>
        void SaveNewPassword(string currentPassword, string newPassword);

        /// <summary>Sets the user's new password from a password-reset link, and spends the user's reset links.</summary>
        void ResetPassword(string newPassword);

        void DeleteDelgProfileList(List<int> profileIDs);

        /// <summary>Deletes the user's own documents among those given.</summary>
        void DeleteDocList(List<long> documentIDs);

        /// <summary>Moves the user's own documents among those given to a folder of its domain.</summary>
        void MoveDocList(List<long> documentIDs, int folderID);

        /// <summary>Saves the user's contact card: its names and preferred kind of address, and its
        /// addresses (those marked IsRemoved are dropped); the preferred kind must have an address.</summary>
        void SaveUser(Contact contact, List<ContactAddress> addressList);

        long SaveContact(Contact c, List<ContactAddress> l);

        ContactAddress SaveGenericContact(Contact ct, List<ContactAddress> addrList);

        void SaveContactGrp(Contact cnt, List<ContactAddress> p1);

        long DelegatorID { get; set; }

        int DelgProfileID { get; set; }

        Entity.Msg.OBMsgCreated SendWebMessage(Entity.Msg.OBMessage msg, List<Entity.Msg.OBDocument> docList, List<Entity.Msg.OBRecipient> recpList,
            List<Entity.Msg.TrackRec> trackList, Entity.Msg.SendType sendType);

        void SaveMsgTrackRec(long messageID, List<Entity.Msg.TrackRec> list);

        void BroadcastMessage(Entity.Msg.OBMessage msg, List<Entity.Msg.OBDocument> docLst, List<Entity.Msg.OBRecipient> recpList,
            List<Entity.Msg.TrackRec> trackRecList, bool oneEach);
    }
}
