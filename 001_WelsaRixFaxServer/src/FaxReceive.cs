using System;
using System.Runtime.InteropServices;
using WelsaRix.Common;

namespace WelsaRix.FaxServer
{
    /// <summary>
    /// The record a board hands to ReceiveCallback for a finished incoming fax. The board owns the
    /// memory; it is copied when the callback is entered (ANSI, sequential).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class FaxReceive
    {
        public FaxResult FaxResult;
        public int PagesReceived;
        public int ConnectTime;
        public int ConnectSpeed;
        public FaxEncoding Encoding;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string ReceiveFile;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string RemoteId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string CallingNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string CalledNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string RoutingInfo;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string ReferredId;
    }
}
