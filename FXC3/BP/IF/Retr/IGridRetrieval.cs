using System.Data;

namespace FXC3.BP.IF.Retr
{
    /// <summary>
    /// Rows for the pages' grids, with the column names the pages bind (x*). ItemCount is the
    /// number of rows of the last call (for a paged call: of all pages).
    /// </summary>
    public interface IGridRetrieval
    {
        int ItemCount { get; }

        /// <summary>xAddrBookID, xAddrBookName, xAddrBookDesc, xVisibilityID, xIsAddrBookExt,
        /// xAddrBookConnTypeID, xContactCount, xCrDate.</summary>
        DataTable GetDomainAddrBookDt(long domainID);

        /// <summary>xUserID (the group's ID), xUserName (its name), xDescription, xMemberCount,
        /// xCrDate; search filters on the name.</summary>
        DataTable GetUserGroupDt(long domainID, string search);

        /// <summary>One page of the contacts of an internal address book: xContactID,
        /// xContactTypeID, xContactType, xDisplayName, xFirstName, xMiddleName, xLastName,
        /// xCompanyName, xDescription, xVisibilityID, xAddressTypeID, xAddress (the preferred address), xCrDate.
        /// orderByField is one of those columns; search filters on names, company and address.</summary>
        DataTable GetAddrBookContactDt(int pageNumber, int pageSize, string orderByField, FXC3.BP.OrderBy orderBySort, int addrBookID, string search);

        /// <summary>xFolderID, xFolderName, xDescription, xDocCount, xCrDate.</summary>
        DataTable GetSharedContactDt(int pageNumber, int pageSize, string orderByField, FXC3.BP.OrderBy orderBySort, string search);
        DataTable GetIntDmnABContactDt(int pageNumber, int pageSize, string orderByField, FXC3.BP.OrderBy orderBySort, int addrBookID, string search);
        DataTable GetExtDmnABContactDt(int addrBookID, string filter);
        DataTable GetExchContactsDt(string addrBookID);
        DataTable GetGroupContactDt(long grpID);
        DataTable GetExtDmnABContactDt(int addrBookID, string filter, int addrTypeID);
        DataTable GetExchContactsDt(string addrBookID, int addrTypeID);
        DataTable GetMsgContactAddrDt(int pageNumber, int pageSize, string orderByField, FXC3.BP.OrderBy orderBySort, int addrBookID, string search, int addrTypeID);
        DataTable GetSharedContactAddrDt(int addrTypeID = 0);
        DataTable GetFaxAddrDt(string selectedValue, string filter, System.Collections.Generic.List<byte[]> files);
        DataTable GetUserMsgDt(int pageNum, int pageSize, string orderByField, FXC3.BP.OrderBy orderBySort, int folderID, string rtxt);
        DataTable SearchUsrMsgDt(int pageIndex, int pageSize, string orderByField, FXC3.BP.OrderBy orderBySort, bool dmn, string usn, bool chkusn,
            string frmdate, string todate, string msgno, bool chkmsgno, string msgtrackvalue, bool chkmsgtrackvalue, string recpname, bool chkrecpname,
            string faxno, bool chkfaxno, string email, bool chkemail, string csid, bool chkcsid, string subj, bool chksubj, string boxID,
            Entity.Msg.MsgType type, Entity.Msg.YesNoOption fail, Entity.Msg.YesNoOption held, string ri, bool chkri,
            Entity.Msg.YesNoOption print, Entity.Msg.YesNoOption save, string ocrs);
        DataTable SearchDmnMsgDt(int currentPageIndex, int pageSize, string orderByField, FXC3.BP.OrderBy orderBySort, long domainID, bool includeSubDomain,
            string sender, bool senderExact, string startDate, string endDate, string messageNum, bool messageNumExact, string trackingNumber,
            bool trackingNumberExact, string toFax, bool toFaxExact, string dialDID, bool dialDIDExact, string email, bool emailExact, string csid,
            bool csidExact, string subject, bool subjectExact, string state, Entity.Msg.MsgType type, Entity.Msg.YesNoOption failed,
            Entity.Msg.YesNoOption held, string routingInfo, bool routingInfoExact, Entity.Msg.YesNoOption print, Entity.Msg.YesNoOption save, string content);
        DataTable GetActionLogDt(int pageNumber, int pageSize, string orderByField, FXC3.BP.OrderBy orderBySort, string start, string end,
            string actGrp, string actTitle, string priUser, string secUser, int isError);
        DataTable GetFaxAgentStatusDt();
        DataTable GetXsactDetailDt(long xsactID);
        DataTable GetXmitDetailDt(long transmitID);
        DataTable GetMsgHistoryDt(long messageID);
        DataTable GetXsactContentDt(long xsactID);
        DataTable GetDelgActionTrail(long messageID);
        DataTable GetApprovalMsgDt(Entity.Uti.ApprovalFilter appFilter, string rtxt, int pageNum, int pageSize, string orderByField, FXC3.BP.OrderBy orderBySort);
        DataTable GetDmnDocFolderDt(long domainID);
        /// <summary>The domain's RAW-fax custom dialing rules in order: xCustomID, xSeq,
        /// xDialString, xReplaceWith, xAppendWith, xIsActive.</summary>
        DataTable GetDomainCustomDialRuleDt(long domainID);
        /// <summary>The inbound routes to users and groups of the domain and its sub-domains:
        /// xIBRouteID, xPriority, xRouteByString, xDestTypeID, xDestExprID, xDestExpr (the user's or
        /// group's name), xIsActive, xIsRestrict, xValidDay, xValidBeginTime, xValidEndTime; search
        /// filters on the routing string and the destination's name.</summary>
        DataTable GetIBRouteDtByDomain(long domainID, string search);
        /// <summary>The active blacklist publications: xBLpID, xBLpName, xDescription, xMsgTypeID,
        /// xCreator, xSubsCount (subscribers among the acting user's domains); search filters on name and description.</summary>
        DataTable GetActiveBlackListPubDt(string search);
        /// <summary>The inbound routes of the acting user's domains (the columns of GetIBRouteDtByDomain).</summary>
        DataTable GetIBRouteDt(string search);
        /// <summary>The inbound routes that deliver to the acting user, itself or through one of its
        /// groups: xIBRouteID, xPriority, xRouteByString (readable), xDestTypeID, xDestExpr, xIsActive,
        /// xIsRestrict, xValidDay, xValidBeginTime, xValidEndTime.</summary>
        DataTable GetUserRouteSetting();
        /// <summary>The acting user's delegation profiles: xProfileID, xProfileName, xDescription, xSend,
        /// xMoveToTrash, xForwardToUser, xForwardToFax, xPrint, xResendMsg, xRetryFailed, xAssign, xDelete,
        /// xApproval, xTracking, xPersonalFolder, xDelegateeCount.</summary>
        DataTable GetUserDelgProfileDt();
        /// <summary>One page of the documents of a folder of the user's domain that the user sees (its own
        /// and the domain's): xDocumentID, xDocName, xDocTypeID, xDescription, xDocFileExt, xVisibilityID,
        /// xOwnBy, xCrDate, xModDate; orderByField one of those columns; search filters on name and description.</summary>
        DataTable GetDocumentDt(int pageNumber, int pageSize, string orderByField, OrderBy orderBySort, int folderID, string search);
        /// <summary>One page of the documents other users share: public ones of the user's domain and global
        /// ones of any (columns as GetDocumentDt).</summary>
        DataTable GetSharedDocumentDt(int pageNumber, int pageSize, string orderByField, OrderBy orderBySort, string search);
        /// <summary>The delegatees of a profile of the acting user: xAssignID, xUserID, xUserName, xDisplayName, xDomainName.</summary>
        DataTable GetDelegateeDt(int profileID);
        /// <summary>The active users of the domain who are not the acting user and in none of its
        /// profiles: xUserID, xUserName, xDisplayName; search filters on the names.</summary>
        DataTable GetUnassignedDelegateeDt(long domainID, string search);
        /// <summary>As GetUnassignedDelegateeDt, for the delegator given.</summary>
        DataTable GetUnassignedDelegateeDt(long delegatorID, long domainID, string search);
        /// <summary>xOBRouteID, xPriority, xRouteByString (readable), xServerType, xAgentName, xServerIP,
        /// xPortName, xIsActive, xAttemptCount; search filters on the condition and the server.</summary>
        DataTable GetOBRouteDt(string search);
        /// <summary>The rule's attempts in order: xAttemptID, xSeq, xServerType, xAgentName, xServerIP,
        /// xPortName, xIsActive, xPrevAttemptID, xNextAttemptID (0: none).</summary>
        DataTable GetOBRouteAttemptDt(int obRouteID);
        /// <summary>The printers of the acting user's domains: xPrinterID, xLabel, xName, xServerName,
        /// xDomainName, xVisibilityID, xIsActive.</summary>
        DataTable GetPrinterDt();
        /// <summary>The publications whose name or description holds <paramref name="search"/> (all when it is empty):
        /// xBLpID, xBLpName, xDescription, xCreator, xMsgTypeID, xIsActive, xEntryCount, xCrDate.</summary>
        DataTable GetBLPublicationDt(string search);
        /// <summary>xStorageID, xName, xLabel, xDescription, xAddrRootPath, xIsEncrypted.</summary>
        DataTable GetDocStoreDt();
        /// <summary>The mappings to the acting user's domains: xMapID, xExtDomain, xDomainName,
        /// xIsAllowSubDomainSearch, xIsAllowAnonymousUser, xAnonymousUser, xIsActive.</summary>
        DataTable GetEmailMapDt();
        /// <summary>The users of the domain (not of its sub-domains): xUserID, xUserName,
        /// xDisplayName, xIsBLSubscriber, xBLsID (the subscription, 0 when none); search filters on the names.</summary>
        DataTable GetUserDtForBLSub(long domainID, long blpID, string search);
        /// <summary>xTrackCfgID, xDisplayLabel, xDataFormat, xMinLen, xMaxLen, xIsRequired, xIsActive, xDictName, xCrDate.</summary>
        DataTable GetTrackConfigDt(long domainID);
        /// <summary>xDictID, xDictName, xVisibilityID, xIsActive, xEntryCount, xCrDate.</summary>
        DataTable GetTrackDictionaryDt(long domainID);
        /// <summary>xDictValueID, xEntryName, xEntryValue, xEntryTypeID, xEntryAutoNumber, xIncrementBy.</summary>
        DataTable GetTrackDictEntryDt(int dictID);
        /// <summary>The administrator's domains' transmissions to a kind of address that wait, are paused or
        /// are being sent (xmsgtransmitid, xMessageID, xMessageNo, xBatchNo, xUserName, xAddress, xStatus,
        /// xPriority, xAttempts, xCrDate, xScheduleDate, xPortNo, xBoardID, xServerIP, xAgentID).</summary>
        DataTable GetMsgInQueueDt(int type);
        /// <summary>The same columns for the transmissions of messages scheduled for later.</summary>
        DataTable GetMsgInScheduleDt(int type);
        /// <summary>An agent's ports: xChannelID, xPortNo, xModuleNo, xEnabled, xSendEnabled, xReceiveEnabled,
        /// xToneDetectEnabled, xIsLicensed, xStatus (Sending while a transmission is sent on it, Idle, Disabled).</summary>
        DataTable GetChannelDt(int agentID);
        /// <summary>An agent's custom dialing rules: xCustomID, xSeq, xDialString, xReplaceWith, xAppendWith, xIsActive.</summary>
        DataTable GetAgentCustomDialRuleDt(int agentID);
        /// <summary>An agent's port groups: xChannelGrpID, xChannelGrpName, xChannelGrpDesc, xPorts.</summary>
        DataTable GetChannelGroupDt(int agentID);
    }
}
