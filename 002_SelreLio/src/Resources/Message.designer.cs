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
    internal class Message
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Message()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Resources.Message", Assembly.Load("App_GlobalResources"));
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

        internal static string AttemptNo { get { return Get("AttemptNo"); } }
        internal static string Msg { get { return Get("Msg"); } }
        internal static string MsgInbound { get { return Get("MsgInbound"); } }
        internal static string MsgOutbound { get { return Get("MsgOutbound"); } }
        internal static string NoSubject { get { return Get("NoSubject"); } }
        internal static string PriorityHigh { get { return Get("PriorityHigh"); } }
        internal static string PriorityLow { get { return Get("PriorityLow"); } }
        internal static string PriorityLowest { get { return Get("PriorityLowest"); } }
        internal static string PriorityNormal { get { return Get("PriorityNormal"); } }
        internal static string SenderViaFax { get { return Get("SenderViaFax"); } }
        internal static string SenderViaLoopback { get { return Get("SenderViaLoopback"); } }
        internal static string StatusApproved { get { return Get("StatusApproved"); } }
        internal static string StatusAwaitingApproval { get { return Get("StatusAwaitingApproval"); } }
        internal static string StatusBlocked { get { return Get("StatusBlocked"); } }
        internal static string StatusCancelled { get { return Get("StatusCancelled"); } }
        internal static string StatusCompleted { get { return Get("StatusCompleted"); } }
        internal static string StatusDeleted { get { return Get("StatusDeleted"); } }
        internal static string StatusDisapproved { get { return Get("StatusDisapproved"); } }
        internal static string StatusExceedPageLimit { get { return Get("StatusExceedPageLimit"); } }
        internal static string StatusFailed { get { return Get("StatusFailed"); } }
        internal static string StatusForcedToStopByAgent { get { return Get("StatusForcedToStopByAgent"); } }
        internal static string StatusInQueue { get { return Get("StatusInQueue"); } }
        internal static string StatusInRenderQueue { get { return Get("StatusInRenderQueue"); } }
        internal static string StatusInSchedule { get { return Get("StatusInSchedule"); } }
        internal static string StatusNoDefined { get { return Get("StatusNoDefined"); } }
        internal static string StatusNoPermission { get { return Get("StatusNoPermission"); } }
        internal static string StatusOnHoldMsg { get { return Get("StatusOnHoldMsg"); } }
        internal static string StatusOnHoldQueue { get { return Get("StatusOnHoldQueue"); } }
        internal static string StatusOnHoldSchedule { get { return Get("StatusOnHoldSchedule"); } }
        internal static string StatusPartialComplete { get { return Get("StatusPartialComplete"); } }
        internal static string StatusPartialFailed { get { return Get("StatusPartialFailed"); } }
        internal static string StatusPause { get { return Get("StatusPause"); } }
        internal static string StatusProcessing { get { return Get("StatusProcessing"); } }
        internal static string StatusPurged { get { return Get("StatusPurged"); } }
        internal static string StatusReAttempting { get { return Get("StatusReAttempting"); } }
        internal static string StatusReceiving { get { return Get("StatusReceiving"); } }
        internal static string StatusRendering { get { return Get("StatusRendering"); } }
        internal static string StatusRenderingFailed { get { return Get("StatusRenderingFailed"); } }
        internal static string StatusResume { get { return Get("StatusResume"); } }
        internal static string StatusSending { get { return Get("StatusSending"); } }
        internal static string StatusUnauthorized { get { return Get("StatusUnauthorized"); } }
        internal static string StatusUploading { get { return Get("StatusUploading"); } }
        internal static string TrackInvalidFormat { get { return Get("TrackInvalidFormat"); } }
        internal static string TrackLenVal1 { get { return Get("TrackLenVal1"); } }
        internal static string TrackLenVal2 { get { return Get("TrackLenVal2"); } }
        internal static string TrackLenVal3 { get { return Get("TrackLenVal3"); } }
    }
}
