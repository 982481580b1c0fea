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

        void MoveMsgListToTrash(List<Entity.Msg.Owner> list);
        void DeleteMsgList(List<Entity.Msg.Owner> list);
        void DeleteMsgListPermanently(List<Entity.Msg.Owner> list);
        void MarkMsgListAsRead(List<Entity.Msg.Owner> list);
        void MarkMsgListAsUnread(List<Entity.Msg.Owner> list);
        void MarkMsgAsRead(Entity.Msg.Owner msg);
        void MoveMsgListToFolder(List<Entity.Msg.Owner> list, int folderID);
        List<string> CancelMsgList(List<Entity.Msg.Owner> listOwner);
        void PauseMsgList(List<Entity.Msg.Owner> list);
        void ResumeMsgList(List<Entity.Msg.Owner> list);
        void ResendMsgList(List<Entity.Msg.Owner> list);
        void RetryFailedMsgList(List<Entity.Msg.Owner> list);

        /// <summary>The message viewer's actions on its message, or on one delivery (xsactID).</summary>
        void LogAction(Entity.Log.LogType logType, string msgID, string p2);
        void RetryFailedMsg(Entity.Msg.Owner o);
        void PauseMsg(Entity.Msg.Owner o);
        void ResumeMsg(Entity.Msg.Owner o);
        List<string> CancelMsg(Entity.Msg.Owner o);
        void MoveMsgToTrash(Entity.Msg.Owner o);
        void DeleteMsg(Entity.Msg.Owner o);
        void DeleteMsgPermanently(Entity.Msg.Owner o);
        void RetryMsgFailedNotify(Entity.Msg.Owner o);
        void MarkMsgAsUnread(Entity.Msg.Owner o);
        void ApproveMsg(long approvalReqID, string reply);
        void DisapproveMsg(long approvalReqID, string reply);
        void RetryFailedXsact(long xsactID);
        void PauseXsact(long xsactID);
        void ResumeXsact(long xsactID);
        List<string> CancelXsact(long xsactID);
        void RetryXsactFailedNotify(long xsactID);
        void RetryFailedNotify(long xsactID);
        void RetryMsgFailedNotifyList(List<Entity.Msg.Owner> list);
        void ApproveMsgList(List<long> approvalReqIDs);
        void DisapproveMsgList(List<long> approvalReqIDs);
        byte[] PrintMsgListLocal(List<long> lstMsg, FXC3.BP.DownloadFileType downType, bool p2);
        byte[] PrintMsgLocal(long msgID, FXC3.BP.DownloadFileType downType, List<int> deselected, bool p2);
        byte[] PrintXsactLocal(long xsactID, FXC3.BP.DownloadFileType downType, List<int> deselected, bool p2);
        byte[] SaveMsgFile(long msgID, FXC3.BP.DownloadFileType downType, List<int> deselected, bool p2);
        byte[] SaveXsactFile(long xsactID, FXC3.BP.DownloadFileType downType, List<int> deselected, bool p2);
        void PrintMsgNetwork(long msgID, int printerProID, string paper, bool banner, List<int> deselected);
        void PrintXsactNetwork(long xsactID, int printerProID, string paper, bool banner, List<int> deselected);
        void PrintMsgListNetwork(List<long> msgIDs, int printerProID, string paper, bool banner);

        /// <summary>The print-to-fax driver: keep a printed document, send it.</summary>
        string UploadPDDoc(byte[] bytes, string filename);
        Entity.Msg.OBMsgCreated SendPDMessage(Entity.Msg.OBMessage msg, List<Entity.Msg.OBDocument> listAttach, List<Entity.Msg.OBRecipient> list, List<Entity.Msg.TrackRec> listTrackRec);
        void ForwardMsgListToUser(List<Entity.Msg.Owner> list, List<long> userIDs);
        void AssignMsgList(List<Entity.Msg.Owner> list, List<long> userIDs);

        void BroadcastMessage(Entity.Msg.OBMessage msg, List<Entity.Msg.OBDocument> docLst, List<Entity.Msg.OBRecipient> recpList,
            List<Entity.Msg.TrackRec> trackRecList, bool oneEach);
    }
}
