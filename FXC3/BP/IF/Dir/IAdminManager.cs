using System.Collections.Generic;
using FXC3.Entity.AD;
using FXC3.Entity.Cfg;
using FXC3.Entity.Dir;
using FXC3.Entity.Doc;
using FXC3.Entity.Fax;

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


        /// <summary>Creates (no TemplateID) or updates a delivery template with its components;
        /// returns its ID.</summary>
        long SaveTemplate(Template template);

        /// <summary>Stores the settings (each for its DomainID).</summary>
        void SaveSetting(DomainConfigType domainConfigType, List<DomainConfig> configList);

        /// <summary>Stores the settings for the administrator's domain and each of its sub-domains.</summary>
        void ApplyToAll(DomainConfigType domainConfigType, List<DomainConfig> configList);

        /// <summary>Without a CustomID, adds the rule at the end of its domain's rules; with one,
        /// updates it (only its active flag when no DialString is given).</summary>
        void SaveDmnCustomDialingRule(DomainCustomRule rule);

        void DeleteDmnCustomDialingRuleList(List<int> customIDs);

        /// <summary>Swaps the rule with its neighbour: chgSeq -1 the one before, 1 the one after.</summary>
        void SwapDmnCustomDialingRule(int customID, int chgSeq);

        /// <summary>Moves the rule to position pos (1 to the number of rules).</summary>
        void MoveDmnCustomDialingRule(int customID, int pos);

        /// <summary>Adds the rules of the text (the format ExportDmnCustomDialingRule writes: a line
        /// "dial string;r;replace with" or "dial string;a;append", then ";1" or ";0" for active or not)
        /// after the domain's rules; a wrong line imports nothing.</summary>
        void ImportDmnCustomDialingRule(long domainID, string dialRules);

        byte[] ExportDmnCustomDialingRule(long domainID);

        byte[] ExportAgentCustomDialingRule(int agentID);

        void DeleteIBRouteList(List<int> ibRouteIDs);

        /// <summary>Sends one e-mail through the domain's relay settings (EMAIL_SEND_SERVER);
        /// priorityID is a System.Net.Mail.MailPriority value.</summary>
        /// <summary>Creates (no StorageID) or updates a document store; a system store (101-106) keeps its label.</summary>
        int SaveDocStore(DocStore ds);

        /// <summary>Deletes document stores; the system stores (101-106) stay.</summary>
        void DeleteDocStoreList(List<int> storageIDs);

        /// <summary>Creates (no BLpID; the acting user is its creator) or updates a publication and
        /// replaces its numbers with the list, in its order; returns its ID.</summary>
        long SaveBLPub(BlackListPub pub, List<BlackListEntry> entries);

        void DeleteBLPubList(List<int> blpIDs);

        /// <summary>Creates (no MapID) or updates an e-mail domain mapping; returns its ID.</summary>
        int SaveEmailMap(EmailMap map);

        void DeleteEmailMapList(List<int> mapIDs);

        /// <summary>Creates (no IBRouteID) or updates an inbound rule to a user or group of the administrator's domains.</summary>
        void SaveIBRoute(IBRoute ib);

        /// <summary>Creates (no OBRouteID) or updates an outbound rule.</summary>
        void SaveOBRoute(OBRoute ob);

        void DeleteOBRouteList(List<int> obRouteIDs);

        /// <summary>Creates (no AttemptID: after the rule's others) or updates an alternative attempt.</summary>
        void SaveOBRouteAttempt(OBRouteAttempt attempt);

        void DeleteOBRouteAttemptList(List<int> attemptIDs);

        /// <summary>Two attempts of the same rule trade places.</summary>
        void SwapOBRouteAttempt(int attemptID1, int attemptID2);

        /// <summary>Creates (no PrinterID) or updates a network printer of a domain.</summary>
        void SavePrinter(Printer printer);

        void DeletePrinterList(List<int> printerIDs);

        /// <summary>Prints a test page on the printer (\\ServerName\Name); FXCException when it cannot.</summary>
        void TestPrinting(Printer printer);

        /// <summary>Subscribes the users (IDs) to the publication and ends the subscriptions (xBLsID) given.</summary>
        void BLSubscription(long blpID, List<long> subsList, List<long> unsubsList);

        /// <summary>Creates (no TrackCfgID) or updates a tracking key; returns its ID.</summary>
        long SaveTrackConfig(TrackCfg cfg);

        void DeleteTrackConfigList(List<long> trackCfgIDs);

        /// <summary>Creates (no DictionaryID) or updates a tracking dictionary; returns its ID.</summary>
        int SaveTrackDictionary(TrackDict dict);

        /// <summary>Deletes dictionaries with their entries; the keys that offered them offer none.</summary>
        void DeleteTrackDictionaryList(List<int> dictIDs);

        /// <summary>Creates (no DictValueID) or updates a dictionary entry.</summary>
        void SaveTrackDictEntry(TrackDictValue entry);

        void DeleteTrackEntryList(List<int> dictValueIDs);

        /// <summary>Whether the account can log on to the directory server (host[:port]) over LDAP.</summary>
        bool TestSyncAuthentication(string provider, string server, string usrNm, string pwd);

        /// <summary>Reads the users the profile's searches find, with the extra attributes
        /// (propToRead: names separated by ";"), pageSize entries at a time.</summary>
        ReadResult ReadDirectorySync(ExtProfile prof, string propToRead, int pageSize);

        void TestSendEmail(long domainID, string sender, string mailTo, string mailCc, string mailBcc, int priorityID, string subject, string body);

        /// <summary>Message actions on mailbox entries of the administrator's domains' users, done as
        /// each entry's owner does them (DeleteMsgList moves them to the trash).</summary>
        void DeleteMsgList(List<Entity.Msg.Owner> list);
        void DeleteMsgListPermanently(List<Entity.Msg.Owner> list);
        List<string> CancelMsgList(List<Entity.Msg.Owner> list);
        void PauseMsgList(List<Entity.Msg.Owner> list);
        void ResumeMsgList(List<Entity.Msg.Owner> list);
        void ResendMsgList(List<Entity.Msg.Owner> list);
        void RetryFailedMsgList(List<Entity.Msg.Owner> list);
        void RetryMsgFailedNotifyList(List<Entity.Msg.Owner> list);
        void ForwardMsgListToUser(List<Entity.Msg.Owner> list, List<long> userIDs);
        void AssignMsgList(List<Entity.Msg.Owner> list, List<long> userIDs);

        /// <summary>The action log of the administrator's domains: remove entries, all of them, or keep a comment.</summary>
        void DeleteActionLogList(List<long> logIDs);
        void DeleteActionLog(long logID);
        void DeleteAllActionLog();

        /// <summary>Makes users in a domain from a file; one result row a line.</summary>
        System.Data.DataTable ImportUser(Entity.Uti.ImportUser info);

        /// <summary>A domain's auto-purge profile, saved for it or for all the administrator's domains.</summary>
        void SavePurgeProfile(Entity.Cfg.PurgeProfile prg);
        void ApplyAllPurgeProfile(Entity.Cfg.PurgeProfile prg);
        void SaveActionLog(Entity.Log.ActionLog log);

        // The queue and schedule of outbound transmissions (IDs of fxtb_Messages_Transmits_All), by kind of address.
        System.Collections.Generic.List<string> CancelMessage(System.Collections.Generic.List<long> ids, int type);
        void PauseMessage(System.Collections.Generic.List<long> ids, int type);
        void ResumeMessage(System.Collections.Generic.List<long> ids, int type);
        void PurgeMessage(System.Collections.Generic.List<long> ids, int type);
        void RescheduleQMessage(System.Collections.Generic.List<long> ids, int type, bool force);
        void ResetQMessage(System.Collections.Generic.List<long> ids, int type, bool force);
        void RescheduleSchMessage(System.Collections.Generic.List<long> ids, int type);
        void ResetSchMessage(System.Collections.Generic.List<long> ids, int type);

        /// <summary>Saves a port's settings (applyAll: to every port of its agent).</summary>
        void UpdateChannelConfig(Entity.Fax.FaxChannel fxCh, bool applyAll);
        /// <summary>Adds the rules of the text (a line each, as for a domain) to the agent's custom dialing rules.</summary>
        void ImportAgentCustomDialingRule(int agentID, string dialRules);
        void SaveFaxAgent(Entity.Fax.FaxAgent objFXA);
        void DeleteFaxAgent(int agentID);
        void UpdateChannelListPermission(System.Collections.Generic.List<Entity.Fax.FaxChannel> channelLst);
        void SaveDialingRule(Entity.Fax.DialingRule objDR);
        void SaveAgentCustomDialingRule(Entity.Fax.AgentCustomRule rule);
        void DeleteAgentCustomDialingRuleList(System.Collections.Generic.List<int> customIDs);
        void SwapAgentCustomDialingRule(int customID, int chgSeq);
        void MoveAgentCustomDialingRule(int customID, int pos);
        void SaveChannelGrp(Entity.Fax.FaxChannelGroup chGrp, System.Collections.Generic.List<int> lstIDs);
        void DeleteChannelGrpList(System.Collections.Generic.List<int> groupIDs);
        void AssignLicChannelList(System.Collections.Generic.List<Entity.Fax.LicChannel> assName);
        void CreateAgentGroup(int agentID, System.Collections.Generic.List<int> addedID);
    }
}
