using System;
using System.Runtime.InteropServices;

namespace WelsaRix.Common
{
    /// <summary>
    /// A send job. It is copied into unmanaged memory for the board, which hands the same block
    /// back when the send completes, so the layout is fixed (ANSI, sequential).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class FaxJob
    {
        // filled in by the caller
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string DialNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string FaxFile;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Tag;
        // filled in by the board
        public FaxResult FaxResult;
        public int ConnectTime;
        public int ConnectSpeed;
        public int Encoding;
        public int ExtendedResult;
        public int PagesDelivered;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string RemoteId;
    }

    /// <summary>
    /// State of one board channel. Blittable, so the board fills it in place.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ChannelInfo
    {
        public int Channel;
        public int Module;
        public int State;
        public int Enabled;
    }

    /// <summary>
    /// One board module. Blittable, so the board fills it in place.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ModuleInfo
    {
        public int Module;
        public int Channels;
        public int SerialNumber;
        public int Enabled;
    }

    public class FaxSendEventArgs : EventArgs
    {
        public int Channel { get; set; }
        public FaxResult FaxResult { get; set; }
        public int ConnectTime { get; set; }
        public int ConnectSpeed { get; set; }
        public FaxEncoding Encoding { get; set; }
        public int ExtendedResult { get; set; }
        public int PagesDelivered { get; set; }
        public string RemoteId { get; set; }
        public string Tag { get; set; }
        public DateTime CompletedOn { get; set; }
    }

    public class FaxReceiveEventArgs : EventArgs
    {
        public int Channel { get; set; }
        public FaxResult FaxResult { get; set; }
        public int PagesReceived { get; set; }
        public int ConnectTime { get; set; }
        public int ConnectSpeed { get; set; }
        public FaxEncoding Encoding { get; set; }
        public string ReceiveFile { get; set; }
        public string RemoteId { get; set; }
        public string CallingNumber { get; set; }
        public string CalledNumber { get; set; }
        public string RoutingInfo { get; set; }
        public string ReferredId { get; set; }
        public int ScanResults { get; set; }
    }

    /// <summary>
    /// The driver sets Channel, Route and CallerId; the handler answers with Action and, to accept
    /// under its own id, LocalId.
    /// </summary>
    public class ValidateRouteEventArgs : EventArgs
    {
        public int Channel { get; set; }
        public string Route { get; set; }
        public string CallerId { get; set; }
        public ValidateRouteAction Action { get; set; }
        public string LocalId { get; set; }
    }
}
