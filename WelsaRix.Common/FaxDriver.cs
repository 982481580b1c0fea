using System;

namespace WelsaRix.Common
{
    /// <summary>
    /// A fax board driver as the fax server hosts it: lifecycle, channel and module information,
    /// sending, and the events the board raises.
    /// </summary>
    public interface IFaxDriver : IDisposable
    {
        string ModuleName { get; }
        FaxDriverType DriverType { get; }
        bool IsManaged { get; }
        string ServicePath { get; set; }
        string ServiceDependencies { get; }
        int Channels { get; }
        int ActiveChannels { get; }
        int Utilization { get; }
        int Modules { get; }

        event FaxSendEvent SendEvent;
        event FaxReceiveEvent ReceiveEvent;
        event ValidateRouteEvent ValidateEvent;

        int Start();
        int Start(string serviceAddress, string account, string user, string password);
        int Stop();
        void Suspend();
        void Resume();

        int GetModuleInfo(int module, ref ModuleInfo info);
        int GetChannelInfo(int channel, ref ChannelInfo info);
        int SetChannelInfo(int channel, ChannelInfo info, StatusCallback statusCb);

        FaxResult SendFax(int channel, ref FaxJob faxJob, bool wait);
        int CancelFax(int channel);
        RouteInfo GetRouteInfo(string route);
    }

    public enum FaxDriverType
    {
        Eicon,
        Brooktrout
    }

    /// <summary>
    /// Outcome of a send or receive, as the board reports it.
    /// </summary>
    public enum FaxResult
    {
        Success = 0,
        Pending = 1,
        Busy = 2,
        NoAnswer = 3,
        Cancelled = 4,
        Failed = 5,
        InvalidChannel = 6
    }

    /// <summary>
    /// T.4/T.6 data encoding negotiated for a call.
    /// </summary>
    public enum FaxEncoding
    {
        MH = 0,
        MR = 1,
        MMR = 2
    }

    public enum ValidateRouteAction
    {
        Default = 0,
        Accept = 1,
        Reject = 2
    }

    /// <summary>
    /// Called by the board when a channel changes state.
    /// </summary>
    public delegate void StatusCallback(int channel, int state);

    public delegate void FaxSendEvent(FaxSendEventArgs e);
    public delegate void FaxReceiveEvent(FaxReceiveEventArgs e);
    public delegate void ValidateRouteEvent(ValidateRouteEventArgs e);

    /// <summary>
    /// Routing information for an incoming call; no driver provides one yet.
    /// </summary>
    public class RouteInfo
    {
    }
}
