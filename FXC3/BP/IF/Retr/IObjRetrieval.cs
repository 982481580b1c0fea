using System.Collections.Generic;
using FXC3.Entity.Cfg;
using FXC3.Entity.Dir;
using FXC3.Entity.Doc;
using FXC3.Entity.Fax;
using FXC3.Entity.Msg;

namespace FXC3.BP.IF.Retr
{
    /// <summary>Reads single objects. A missing object raises FXCException.</summary>
    public interface IObjRetrieval : FXC3.BP.IF.BP.IObjectRetrievalBP
    {

        AddrBook GetDomainAddrBook(int addrBookID);

        string GetConfigValue(long userID, string configID);

        int GetABEditMinReqUserRole();

        Contact GetContact(long contactID);

        /// <summary>The group with all its members (active or not) in GroupEntryList.</summary>
        User GetUserGroup(long groupID);

        /// <summary>The active users of the domain (not of its sub-domains) that are not
        /// members of the group (0: no group).</summary>
        List<User> GetActiveUserListByDmnNotInGrp(long domainID, long groupID);

        Document GetDocument(long documentID);

        string GetCoverPageContent(long docID);

        List<UserConfig> GetSendMsgSetting(long delegatorID);

        List<InternalUser> GetInternalUserList(string userIDs);

        RFMessage GetRFMessage(long userMsgID, bool resend, long delegatorID);

        List<TrackRec> GetTrackRecList(long searchID);

        List<Document> GetImageListByFolder(int folderID);

        List<Document> GetSharedImageList();

        System.Data.DataTable GetBroadcastAddrBooks();

        Entity.Uti.UserPreference GetUserPreference(long delegatorID, int delgProID);

        /// <summary>A message the acting user sees, with its counts and approval request.</summary>
        Entity.Msg.MsgDetails GetMessage(long msgID, bool withCounts);

        string GetUserDisplay(long userID);

        /// <summary>Fax pages (a multi-page TIFF) of a message, of a delivery's message, of a document.</summary>
        byte[] GetMsgImage(long id);
        byte[] GetXsactImage(long id);
        byte[] GetDocumentImage(long id);
        ImageMetaInfo GetImageMetaInfo(string filePath);

        /// <summary>An entry of the action log: the given one, or the next or previous one.</summary>
        Entity.Log.ActionLog GetActionLog(long logID, Entity.Log.LogPosition lp);

        string GetDefaultUserRole(long domainID);
        Entity.Cfg.PurgeProfile GetPurgeProfile(long dmnID);

        /// <summary>The installation's serial and modules (null: none), and the versions of the parts.</summary>
        byte[] GetPDImage(string path);
        List<Entity.Cfg.UserConfig> GetUserGeneralSetting();
        Entity.Cfg.SysSerial GetSystemSerial();
        string GetDbVersion();
        string GetFXCBLVersionInfo();
        string GetFXCBPVersionInfo();
        string GetFXCDLLibVersionInfo();
        string GetFXCDLVersionInfo();
        string GetFXCEAExtSrcVersionInfo();
        string GetFXCEALDAPVersionInfo();
        string GetFXCEntityVersionInfo();
        string GetFXCExceptionVersionInfo();
        string GetFXCImgVersionInfo();
        string GetFXCLicVersionInfo();
        string GetFXCLogVersionInfo();
        string GetFXCNetworkVersionInfo();
        string GetFXCSecureVersionInfo();
        string GetFXCUtilityVersionInfo();

        int GetNewMsgCount(int folderID, long delegatorID);

        System.Data.DataTable GetActiveUsrListByDomain(long domainID);

        bool IsMsgAccessible(long msgID);

        Owner GetMsgOwner(long msgID, bool withDelegated);

        string GetDelegator(long msgID);

        Template GetTemplate(long templateID);

        /// <summary>Every setting of the kind for the domain, with the value in force there (its own,
        /// else the nearest ancestor's, else the default) and whether it inherits (IsSet).</summary>
        List<DomainConfig> GetDomainConfigList(DomainConfigType domainConfigType, long dmnID);

        string GetUserName(long userID);

        /// <summary>The user a password-reset token belongs to while it is younger than the hours
        /// given, else 0.</summary>
        long CheckResetExpiry(string token, int hours);

        /// <summary>The acting user's contact card: names, preferred kind of address, addresses in order.</summary>
        Contact GetUserContact();

        /// <summary>How a new telephone number of the acting user starts: "+country (area) " from
        /// its domain's dialing rules.</summary>
        string GetUserTelco();

        /// <summary>Whether the acting user may upload documents: its domain and its user permissions allow it.</summary>
        bool AllowToUploadDoc();

        /// <summary>A delegation profile of the acting user (or, for an administrator, of a user of its domains).</summary>
        DelgProfile GetDelgProfile(int profileID);

        /// <summary>The IDs of the administrator's domains whose users (one at least) all subscribe to the publication.</summary>
        List<string> GetDomainListSubsByBLPub(long blpID);

        TrackCfg GetTrackConfig(long trackCfgID);

        TrackDict GetTrackDictionary(int dictID);

        DocStore GetDocStore(int storageID);

        BlackListPub GetBLPub(long blPubID);

        /// <summary>The publication's numbers in order.</summary>
        List<BlackListEntry> GetBLEntryList(long blPubID);

        EmailMap GetEmailMap(int mapID);

        IBRoute GetIBRoute(int ibRouteID);

        OBRoute GetOBRoute(int obRouteID);

        OBRouteAttempt GetOBRouteAttempt(int attemptID);

        Printer GetPrinter(int printerID);

        /// <summary>The entry, or null when there is none.</summary>
        TrackDictValue GetTrackDictionaryEntry(int dictValueID);

        /// <summary>A fax agent's port; raises ChannelNotFound when there is none.</summary>
        Entity.Fax.FaxChannel GetChannelByID(int channelId);
        Entity.Fax.FaxAgent GetFaxAgentByID(int agentID);
        Entity.Fax.DialingRule GetDialingRuleByAgent(int agentID);
        List<Entity.Fax.FaxAgentGroup> GetAgentGroupList(int agentID);
        int GetTotalLicensedPort(int agentID);
    }
}

namespace FXC3.BP.IF.BP
{
    /// <summary>The domain and user lookups of the object retrieval (the name a report site gives it).</summary>
    public interface IObjectRetrievalBP
    {
        Domain GetDomain(long domainID);
        Entity.Dir.User GetUser(long userID);
    }
}
