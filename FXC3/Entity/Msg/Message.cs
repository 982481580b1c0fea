using System;
using System.Collections.Generic;

namespace FXC3.Entity.Msg
{
    /// <summary>A message to send: its sender, subject and notes, notification flags, priority,
    /// billing code and schedule (ScheduleDate: a date as text, empty to send now).</summary>
    [Serializable]
    public class OBMessage
    {
        public string SenderName { get; set; }
        public string SenderCompName { get; set; }
        public string Subject { get; set; }
        public string Notes { get; set; }
        public bool NotifySendFailed { get; set; }
        public bool NotifySendSuccess { get; set; }
        public bool NotifySendBatch { get; set; }
        public bool HoldPreview { get; set; }
        public int Priority { get; set; }
        public string BillingCode { get; set; }
        public string ApprovalDesc { get; set; }
        public string ScheduleDate { get; set; }
        public long SourceMessageID { get; set; }
    }

    /// <summary>A recipient of a message: an address of a kind (AddressType, see AddrTypes and
    /// Entity.Enum.AddressTypes), picked from an address book (AddrBookID, AddressID, or an external
    /// book's ExtAddrBookID and row ExtAddrBookSeq), an internal user (UserID) or typed.</summary>
    [Serializable]
    public class OBRecipient
    {
        public int Seq { get; set; }
        public string Name { get; set; }
        public string CompanyName { get; set; }
        public int AddressType { get; set; }
        public string DisplayAddr { get; set; }
        public string CanonicalAddr { get; set; }
        public int ContactTypeID { get; set; }
        public long ContactID { get; set; }
        public int AddrBookID { get; set; }
        public long AddressID { get; set; }
        public string ExtAddrBookID { get; set; }
        public int ExtAddrBookSeq { get; set; }
        public long UserID { get; set; }
        public bool IsRRFOn { get; set; }
        public bool IsRRSOn { get; set; }
        public List<OBNotify> NotifyList { get; set; } = new List<OBNotify>();
        public List<TrackRec> TrackRecList { get; set; } = new List<TrackRec>();
    }

    /// <summary>An address a recipient's outcome is reported to.</summary>
    [Serializable]
    public class OBNotify
    {
        public int AddressTypeID { get; set; }
        public string DisplayAddress { get; set; }
        public string CanonicalAddress { get; set; }
    }

    /// <summary>A document of a message: a server document (DocumentID) or a file (FileBytes).</summary>
    [Serializable]
    public class OBDocument
    {
        public int Sequence { get; set; }
        public long DocumentID { get; set; }
        public string FileName { get; set; }
        public byte[] FileBytes { get; set; }
        public DocTypes DocType { get; set; }
        public bool IsMerge { get; set; }
        public bool Remove1stPage { get; set; }
        public string AttachSourcePath { get; set; }
        public long StorageID { get; set; }
    }

    /// <summary>A tracking key's value on a message (TrackRecID 0 before it is stored).</summary>
    [Serializable]
    public class TrackRec
    {
        public long TrackRecID { get; set; }
        public long TrackCfgID { get; set; }
        public string DisplayLabel { get; set; }
        public long DictValueID { get; set; }
        public string TrackValue { get; set; } = string.Empty;
    }

    /// <summary>A message as it is resent, replied to or forwarded.</summary>
    [Serializable]
    public class RFMessage
    {
        public long MessageID { get; set; }
        public OBMessage Message { get; set; }
        public List<OBRecipient> RecipientList { get; set; } = new List<OBRecipient>();
        public List<OBDocument> DocumentList { get; set; } = new List<OBDocument>();
        public bool RecvForward { get; set; }
    }

    /// <summary>A message just made: its ID and the number the user sees.</summary>
    public class OBMsgCreated
    {
        public long MessageID { get; set; }
        public string MessageNo { get; set; }
    }

    /// <summary>The kinds of a message's document: 1 a document, 2 a cover page (as the document
    /// types of the server documents), 8 an uploaded attachment.</summary>
    public enum DocTypes
    {
        DOCUMENT = 1,
        FAX_DOCUMENT = DOCUMENT,
        LibDocument = DOCUMENT,
        COVERPAGE = 2,
        Cover = COVERPAGE,
        DocCoverPage = COVERPAGE,
        COVERPAGE_DOCUMENT = COVERPAGE,
        ATTACHMENT = 8,
        Attach = ATTACHMENT,
        Attachment = ATTACHMENT,
        URLDOCATTACH = ATTACHMENT,
        DocUpload = ATTACHMENT,
        HTTP_ATTACHMENT = ATTACHMENT
    }

    /// <summary>How a message came to be: new, resent (REFAX), replied or forwarded, or a received
    /// fax forwarded.</summary>
    public enum SendType
    {
        NORMAL = 0,
        REFAX = 1,
        REPLIEDFAX = 2,
        REFAX_RECVFWD = 3
    }

    /// <summary>Message priorities (as the delivery priorities 10, 50, 60, 70).</summary>
    public enum MsgPriority
    {
        LOWEST = 10,
        LOW = 50,
        NORMAL = 60,
        HIGH = 70
    }

    /// <summary>The kinds of recipient address the send page makes: a telephone number, an internal user.</summary>
    public enum AddrTypes
    {
        TELCO = 2,
        INTERNAL = 11
    }

    /// <summary>A message's direction: 1 outbound, 2 inbound (NONE: either).</summary>
    public enum MsgType
    {
        NONE = 0,
        OUTBOUND = 1,
        INBOUND = 2
    }

    /// <summary>A yes/no criterion of a search (BOTH: either).</summary>
    public enum YesNoOption
    {
        BOTH = 0,
        YES = 1,
        NO = 2
    }

    /// <summary>What the tracking-key control shows: 1 the domain's keys to fill, 2 a message's
    /// stored keys, 3 a message's keys to fill again (a resent message).</summary>
    public enum TrackingType
    {
        NEW = 1,
        MESSAGE = 2,
        REFAX = 3
    }

    /// <summary>A message in a mailbox: the message and the mailbox entry (fxtb_Users_Messages), in a folder.</summary>
    [Serializable]
    public class Owner
    {
        public long MessageID { get; set; }
        public long UserMsgID { get; set; }
        public int FolderID { get; set; }
    }

    /// <summary>A message as the viewer shows it: its numbers, owner, dates (UTC; CompleteDate
    /// MinValue while not done), counts of its documents and deliveries, tracking and barcodes, and
    /// its approval request (ApprovalReqList: the approvers' user IDs separated by ";").</summary>
    public class MsgDetails
    {
        public long MessageID { get; set; }
        public string MessageNo { get; set; }
        public int MessageTypeID { get; set; }
        public int StatusID { get; set; }
        public long UserID { get; set; }
        public string OwnerUserName { get; set; }
        public string OwnerDomainName { get; set; }
        public string FromUser { get; set; }
        public string SentBy { get; set; }
        public string Subject { get; set; }
        public string Note { get; set; }
        public string OverflowNote { get; set; }
        public string BillingCode { get; set; }
        public string TrackValue { get; set; }
        public int TrackRecCount { get; set; }
        public string ExtImagePath { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ScheduleDate { get; set; }
        public DateTime CompleteDate { get; set; }
        public int DocumentCount { get; set; }
        public int TransactCount { get; set; }
        public int FailedCount { get; set; }
        public int CompleteCount { get; set; }
        public int ProcessCount { get; set; }
        public List<BarCode> BarCodeList { get; set; } = new List<BarCode>();
        public int ApprovalReqID { get; set; }
        public string ApprovalReqList { get; set; }
        public int ApprovalStatusID { get; set; }
        public string ApprovalBy { get; set; }
        public long ApprovalByUserID { get; set; }
        public string ApprovalDesc { get; set; }
        public string ApprovalReply { get; set; }
    }

    /// <summary>A barcode found on a page of a message.</summary>
    public class BarCode
    {
        public int AppearInPage { get; set; }
        public string BarCodeType { get; set; }
        public string BarCodeValue { get; set; }
    }

    /// <summary>A message's approval state (MsgDetails.ApprovalStatusID, as its status IDs).</summary>
    public enum ApprovalStatus
    {
        AwaitingApproval = 10,
        Approved = 11,
        Disapproved = 12,
        MultipleApproval = 13,
        PartiallyApproved = 14
    }
}
