namespace Resources
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    [GeneratedCode("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "15.0.0.0")]
    [DebuggerNonUserCode]
    internal class ActionTitle
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal ActionTitle()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Resources.ActionTitle", Assembly.Load("App_GlobalResources"));
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        private static string Get(string key)
        {
            return ResourceManager.GetString(key, resourceCulture);
        }

        internal static string Approval { get { return Get("Approval"); } }
        internal static string Assign { get { return Get("Assign"); } }
        internal static string AssignDelg { get { return Get("AssignDelg"); } }
        internal static string AssignMsg { get { return Get("AssignMsg"); } }
        internal static string AutoPurge { get { return Get("AutoPurge"); } }
        internal static string AutoPurgeFull { get { return Get("AutoPurgeFull"); } }
        internal static string AutoPurgeTrim { get { return Get("AutoPurgeTrim"); } }
        internal static string AutoRetryXmit { get { return Get("AutoRetryXmit"); } }
        internal static string Cancel { get { return Get("Cancel"); } }
        internal static string CancelMsg { get { return Get("CancelMsg"); } }
        internal static string ChangePwd { get { return Get("ChangePwd"); } }
        internal static string ClearAll { get { return Get("ClearAll"); } }
        internal static string ClearAllActionTrail { get { return Get("ClearAllActionTrail"); } }
        internal static string ClearAllErrorLog { get { return Get("ClearAllErrorLog"); } }
        internal static string ClearAllQueue { get { return Get("ClearAllQueue"); } }
        internal static string ClearAllSchedule { get { return Get("ClearAllSchedule"); } }
        internal static string ClearSingleActionTrail { get { return Get("ClearSingleActionTrail"); } }
        internal static string ClearSingleErrorLog { get { return Get("ClearSingleErrorLog"); } }
        internal static string ClearSingleQueue { get { return Get("ClearSingleQueue"); } }
        internal static string ClearSingleSchedule { get { return Get("ClearSingleSchedule"); } }
        internal static string ContRetryXmit { get { return Get("ContRetryXmit"); } }
        internal static string CrAddrBook { get { return Get("CrAddrBook"); } }
        internal static string CrAddress { get { return Get("CrAddress"); } }
        internal static string CrAgent { get { return Get("CrAgent"); } }
        internal static string CrAgentCustom { get { return Get("CrAgentCustom"); } }
        internal static string CrAppReqList { get { return Get("CrAppReqList"); } }
        internal static string CrAutoPurgePro { get { return Get("CrAutoPurgePro"); } }
        internal static string CrBLEntry { get { return Get("CrBLEntry"); } }
        internal static string CrBLPub { get { return Get("CrBLPub"); } }
        internal static string CrChannel { get { return Get("CrChannel"); } }
        internal static string CrChannelGrp { get { return Get("CrChannelGrp"); } }
        internal static string CrContact { get { return Get("CrContact"); } }
        internal static string CrDelgPro { get { return Get("CrDelgPro"); } }
        internal static string CrDictEntry { get { return Get("CrDictEntry"); } }
        internal static string CrDmn { get { return Get("CrDmn"); } }
        internal static string CrDmnDR { get { return Get("CrDmnDR"); } }
        internal static string CrDocFolder { get { return Get("CrDocFolder"); } }
        internal static string CrExtAuthPro { get { return Get("CrExtAuthPro"); } }
        internal static string CrExtDmnMap { get { return Get("CrExtDmnMap"); } }
        internal static string CrGrpContact { get { return Get("CrGrpContact"); } }
        internal static string CrIBRoute { get { return Get("CrIBRoute"); } }
        internal static string CrMsg { get { return Get("CrMsg"); } }
        internal static string CrNetworkPrinter { get { return Get("CrNetworkPrinter"); } }
        internal static string CrOBAlternateRoute { get { return Get("CrOBAlternateRoute"); } }
        internal static string CrOBRoute { get { return Get("CrOBRoute"); } }
        internal static string CrPerFolder { get { return Get("CrPerFolder"); } }
        internal static string CrPerFolderFail { get { return Get("CrPerFolderFail"); } }
        internal static string CrStoragePath { get { return Get("CrStoragePath"); } }
        internal static string CrTemplate { get { return Get("CrTemplate"); } }
        internal static string CrTrack { get { return Get("CrTrack"); } }
        internal static string CrTrackDict { get { return Get("CrTrackDict"); } }
        internal static string CrTrackEntry { get { return Get("CrTrackEntry"); } }
        internal static string CrTrackRec { get { return Get("CrTrackRec"); } }
        internal static string CrUsr { get { return Get("CrUsr"); } }
        internal static string CrUsrGrp { get { return Get("CrUsrGrp"); } }
        internal static string CrUsrGrpEntry { get { return Get("CrUsrGrpEntry"); } }
        internal static string CrXmit { get { return Get("CrXmit"); } }
        internal static string Del { get { return Get("Del"); } }
        internal static string DelContact { get { return Get("DelContact"); } }
        internal static string DelDoc { get { return Get("DelDoc"); } }
        internal static string DelDocFolder { get { return Get("DelDocFolder"); } }
        internal static string DelGrpContact { get { return Get("DelGrpContact"); } }
        internal static string DelMsg { get { return Get("DelMsg"); } }
        internal static string DelMsgPerm { get { return Get("DelMsgPerm"); } }
        internal static string DelUsr { get { return Get("DelUsr"); } }
        internal static string Fwd2Fax { get { return Get("Fwd2Fax"); } }
        internal static string Fwd2User { get { return Get("Fwd2User"); } }
        internal static string FwdMsg { get { return Get("FwdMsg"); } }
        internal static string Login { get { return Get("Login"); } }
        internal static string Logout { get { return Get("Logout"); } }
        internal static string ManualRetryXmit { get { return Get("ManualRetryXmit"); } }
        internal static string MarkAsRead { get { return Get("MarkAsRead"); } }
        internal static string MarkAsUnread { get { return Get("MarkAsUnread"); } }
        internal static string MoveDmn { get { return Get("MoveDmn"); } }
        internal static string MoveMsg { get { return Get("MoveMsg"); } }
        internal static string MoveSeqAgentDR { get { return Get("MoveSeqAgentDR"); } }
        internal static string MoveSeqDmnDR { get { return Get("MoveSeqDmnDR"); } }
        internal static string MoveTemplate { get { return Get("MoveTemplate"); } }
        internal static string MoveToTrash { get { return Get("MoveToTrash"); } }
        internal static string MoveUsr { get { return Get("MoveUsr"); } }
        internal static string OpenMsg { get { return Get("OpenMsg"); } }
        internal static string Pause { get { return Get("Pause"); } }
        internal static string PauseMsg { get { return Get("PauseMsg"); } }
        internal static string Print { get { return Get("Print"); } }
        internal static string PrintLocalPDF { get { return Get("PrintLocalPDF"); } }
        internal static string PrintLocalTif { get { return Get("PrintLocalTif"); } }
        internal static string PrintNetwork { get { return Get("PrintNetwork"); } }
        internal static string PurgeQueue { get { return Get("PurgeQueue"); } }
        internal static string PurgeSchedule { get { return Get("PurgeSchedule"); } }
        internal static string PurgeXsact { get { return Get("PurgeXsact"); } }
        internal static string Read { get { return Get("Read"); } }
        internal static string RemoveAddrBook { get { return Get("RemoveAddrBook"); } }
        internal static string RemoveAddress { get { return Get("RemoveAddress"); } }
        internal static string RemoveAgent { get { return Get("RemoveAgent"); } }
        internal static string RemoveAgentCustom { get { return Get("RemoveAgentCustom"); } }
        internal static string RemoveBLEntry { get { return Get("RemoveBLEntry"); } }
        internal static string RemoveBLExemp { get { return Get("RemoveBLExemp"); } }
        internal static string RemoveBLPubs { get { return Get("RemoveBLPubs"); } }
        internal static string RemoveBLSubs { get { return Get("RemoveBLSubs"); } }
        internal static string RemoveChannelGrp { get { return Get("RemoveChannelGrp"); } }
        internal static string RemoveDelg { get { return Get("RemoveDelg"); } }
        internal static string RemoveDelgPro { get { return Get("RemoveDelgPro"); } }
        internal static string RemoveDictEntry { get { return Get("RemoveDictEntry"); } }
        internal static string RemoveDmn { get { return Get("RemoveDmn"); } }
        internal static string RemoveDmnDR { get { return Get("RemoveDmnDR"); } }
        internal static string RemoveExtDmnMap { get { return Get("RemoveExtDmnMap"); } }
        internal static string RemoveIBRoute { get { return Get("RemoveIBRoute"); } }
        internal static string RemoveMsg { get { return Get("RemoveMsg"); } }
        internal static string RemoveNetworkPrinter { get { return Get("RemoveNetworkPrinter"); } }
        internal static string RemoveOBAlternateRoute { get { return Get("RemoveOBAlternateRoute"); } }
        internal static string RemoveOBRoute { get { return Get("RemoveOBRoute"); } }
        internal static string RemovePerFolder { get { return Get("RemovePerFolder"); } }
        internal static string RemoveStoragePath { get { return Get("RemoveStoragePath"); } }
        internal static string RemoveTemplate { get { return Get("RemoveTemplate"); } }
        internal static string RemoveTrack { get { return Get("RemoveTrack"); } }
        internal static string RemoveTrackDict { get { return Get("RemoveTrackDict"); } }
        internal static string RemoveTrackEntry { get { return Get("RemoveTrackEntry"); } }
        internal static string RemoveUsrGrp { get { return Get("RemoveUsrGrp"); } }
        internal static string RemoveUsrGrpEntry { get { return Get("RemoveUsrGrpEntry"); } }
        internal static string RenamePerFolder { get { return Get("RenamePerFolder"); } }
        internal static string RescheduleQueue { get { return Get("RescheduleQueue"); } }
        internal static string RescheduleQueueForce { get { return Get("RescheduleQueueForce"); } }
        internal static string Resend { get { return Get("Resend"); } }
        internal static string ResetMsgPriority { get { return Get("ResetMsgPriority"); } }
        internal static string ResetQueue { get { return Get("ResetQueue"); } }
        internal static string ResetQueueForce { get { return Get("ResetQueueForce"); } }
        internal static string ResetSchedule { get { return Get("ResetSchedule"); } }
        internal static string Resume { get { return Get("Resume"); } }
        internal static string ResumeMsg { get { return Get("ResumeMsg"); } }
        internal static string ResumeMsgFrmHold { get { return Get("ResumeMsgFrmHold"); } }
        internal static string RetryFailDelivery { get { return Get("RetryFailDelivery"); } }
        internal static string RoutePartialMsg { get { return Get("RoutePartialMsg"); } }
        internal static string Save { get { return Get("Save"); } }
        internal static string SavePDF { get { return Get("SavePDF"); } }
        internal static string SaveTIF { get { return Get("SaveTIF"); } }
        internal static string Send { get { return Get("Send"); } }
        internal static string SubBLPub { get { return Get("SubBLPub"); } }
        internal static string SubExemptBLPub { get { return Get("SubExemptBLPub"); } }
        internal static string SwapAgentDR { get { return Get("SwapAgentDR"); } }
        internal static string SwapDomainDR { get { return Get("SwapDomainDR"); } }
        internal static string SwapOBAlternateRoute { get { return Get("SwapOBAlternateRoute"); } }
        internal static string Sync { get { return Get("Sync"); } }
        internal static string Track { get { return Get("Track"); } }
        internal static string UpAddrBook { get { return Get("UpAddrBook"); } }
        internal static string UpAddress { get { return Get("UpAddress"); } }
        internal static string UpAgent { get { return Get("UpAgent"); } }
        internal static string UpAgentCustom { get { return Get("UpAgentCustom"); } }
        internal static string UpAutoPurgePro { get { return Get("UpAutoPurgePro"); } }
        internal static string UpAutoPurgeProInclChild { get { return Get("UpAutoPurgeProInclChild"); } }
        internal static string UpBLEntry { get { return Get("UpBLEntry"); } }
        internal static string UpBLExemp { get { return Get("UpBLExemp"); } }
        internal static string UpBLPub { get { return Get("UpBLPub"); } }
        internal static string UpBLSub { get { return Get("UpBLSub"); } }
        internal static string UpChannelGrp { get { return Get("UpChannelGrp"); } }
        internal static string UpContact { get { return Get("UpContact"); } }
        internal static string UpDelgPro { get { return Get("UpDelgPro"); } }
        internal static string UpDictEntry { get { return Get("UpDictEntry"); } }
        internal static string UpDmn { get { return Get("UpDmn"); } }
        internal static string UpDmnCfg { get { return Get("UpDmnCfg"); } }
        internal static string UpDmnDR { get { return Get("UpDmnDR"); } }
        internal static string UpDmnUsrCfg { get { return Get("UpDmnUsrCfg"); } }
        internal static string UpDoc { get { return Get("UpDoc"); } }
        internal static string UpDocFolder { get { return Get("UpDocFolder"); } }
        internal static string UpExtAuthPro { get { return Get("UpExtAuthPro"); } }
        internal static string UpExtDmnMap { get { return Get("UpExtDmnMap"); } }
        internal static string UpGrpContact { get { return Get("UpGrpContact"); } }
        internal static string UpIBRoute { get { return Get("UpIBRoute"); } }
        internal static string UpNetworkPrinter { get { return Get("UpNetworkPrinter"); } }
        internal static string UpOBAlternateRoute { get { return Get("UpOBAlternateRoute"); } }
        internal static string UpOBRoute { get { return Get("UpOBRoute"); } }
        internal static string UpStoragePath { get { return Get("UpStoragePath"); } }
        internal static string UpTemplate { get { return Get("UpTemplate"); } }
        internal static string UpTrack { get { return Get("UpTrack"); } }
        internal static string UpTrackDict { get { return Get("UpTrackDict"); } }
        internal static string UpTrackEntry { get { return Get("UpTrackEntry"); } }
        internal static string UpTrackRec { get { return Get("UpTrackRec"); } }
        internal static string UpUsr { get { return Get("UpUsr"); } }
        internal static string UpUsrGrp { get { return Get("UpUsrGrp"); } }
        internal static string UploadDoc { get { return Get("UploadDoc"); } }
        internal static string Xmit { get { return Get("Xmit"); } }
    }
}
