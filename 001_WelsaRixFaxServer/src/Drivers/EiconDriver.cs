/*
 * Adapts the native FaxDriver.Eicon.dll library to IFaxDriver with the same flow as
 * BrooktroutDriver. The constructor registers four managed callbacks, and SendFax copies a FaxJob
 * into AllocHGlobal memory. SendEventCallback releases the pointer it receives with FreeHGlobal,
 * and the callbacks turn native data into SendEvent, ReceiveEvent and ValidateEvent raises. It
 * differs in starting without any registry lookup, passing an empty configuration path, and in
 * declaring no Suspend or Resume imports, so those two methods touch nothing. Every callback logs
 * and swallows its own exceptions.
 */
using WelsaRix.Common;
using log4net;
using System;
using System.Runtime.InteropServices;

namespace WelsaRix.FaxServer.Drivers
{
    // wrapper for FaxDriver.Eicon.dll
    public class EiconDriver : WelsaRix.Common.IFaxDriver
    {
        // eicon driver callback delegates
        LogCallback _logCb;
        /// <summary>
        /// These fields, with _logCb, hold each delegate registered with the library so it stays
        /// reachable while the library keeps a function pointer to it. If the garbage collector
        /// reclaimed one, the next callback would land in freed memory.
        /// </summary>
        SendCallback _sendCb;
        ReceiveCallback _receiveCb;
        ValidateCallback _validateCb;

        private static readonly ILog _log = LogManager.GetLogger(typeof(EiconDriver));

        /// <summary>
        /// Registration happens before Start, so the library can log and raise events from the
        /// moment it runs. Because these are P/Invoke calls, construction fails with
        /// DllNotFoundException when FaxDriver.Eicon.dll is missing.
        /// </summary>
        public EiconDriver()
        {
            // setup driver callbacks
            _logCb = LogMessageCallback;
            // Passing the field hands the library the same delegate instance the field keeps
            // alive; the other three registrations repeat this.
            Eicon.SetLogCallback(_logCb);

            _sendCb = SendEventCallback;
            Eicon.SetSendCallback(_sendCb);

            _receiveCb = ReceiveEventCallback;
            Eicon.SetReceiveCallback(_receiveCb);

            _validateCb = ValidateRouteCallback;
            Eicon.SetValidateCallback(_validateCb);
        }

        public string ModuleName
        {
            get { return "FaxDriver.Eicon.dll"; }
        }

        public FaxDriverType DriverType
        {
            get { return FaxDriverType.Eicon; }
        }

        public bool IsManaged
        {
            get { return false; }
        }

        /// <summary>
        /// Read by Start as the library's second argument, so set it before Start; an unset value
        /// reaches the library as a null string.
        /// </summary>
        public string ServicePath { get; set; }

        public string ServiceDependencies
        {
            // PtrToStringAnsi copies the native text and returns null for a zero pointer; the
            // native buffer stays with the library.
            get { return Marshal.PtrToStringAnsi(Eicon.GetServiceDependencies()); }
        }

        /// <summary>
        /// Each of these four counters calls the library on every read and caches nothing.
        /// </summary>
        public int Channels
        {
            get { return Eicon.GetChannelCount(); }
        }

        public int ActiveChannels
        {
            get { return Eicon.GetActiveChannelCount(); }
        }

        public int Utilization
        {
            get { return Eicon.GetDriverUtilization(); }
        }

        public int Modules
        {
            get { return Eicon.GetModuleCount(); }
        }

        public event FaxSendEvent SendEvent;
        public event FaxReceiveEvent ReceiveEvent;
        public event ValidateRouteEvent ValidateEvent;

        public void Dispose()
        {
        }

        /// <summary>
        /// Unlike BrooktroutDriver, no configuration path is looked up; the library's Start result
        /// is returned unchanged.
        /// </summary>
        public int Start()
        {
            return Eicon.Start(string.Empty, ServicePath);
        }

        /// <summary>
        /// All four arguments are ignored and the call is the same as Start().
        /// </summary>
        public int Start(string serviceAddress, string account, string user, string password)
        {
            // EtherFax only
            return Start();
        }

        public int Stop()
        {
            return Eicon.Stop();
        }

        public void Suspend()
        {
            // no-op
        }

        public void Resume()
        {
            // no-op
        }

        /// <summary>
        /// Forwards to the library and returns its status code unchanged, as do the channel methods
        /// below.
        /// </summary>
        public int GetModuleInfo(int module, ref ModuleInfo info)
        {
            return Eicon.GetModuleInfo(module, info);
        }

        public int GetChannelInfo(int channel, ref ChannelInfo info)
        {
            return Eicon.GetChannelInfo(channel, info);
        }

        /// <summary>
        /// This class stores no reference to statusCb, so the caller must keep that delegate alive
        /// for as long as the library may call it.
        /// </summary>
        public int SetChannelInfo(int channel, ChannelInfo info, StatusCallback statusCb)
        {
            return Eicon.SetChannelInfo(channel, info, statusCb);
        }

        public FaxResult SendFax(int channel, ref FaxJob faxJob, bool wait)
        {
            // The block size comes from the marshalled layout of FaxJob.
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(faxJob));
            // fDeleteOld is false because the new block holds no earlier structure to release.
            Marshal.StructureToPtr(faxJob, ptr, false);

            // true is sent as 1 and false as 0; the int result is cast directly to FaxResult.
            return (FaxResult) Eicon.SendFax(channel, ptr, wait ? 1 : 0);
        }

        /// <summary>
        /// Handlers run synchronously inside this native callback, so the library waits for them to
        /// finish.
        /// </summary>
        private void SendEventCallback(int channel, IntPtr faxJobPtr)
        {
            try
            {
                FaxJob faxJob = new FaxJob();
                // Fills the new faxJob object in place from the native block.
                Marshal.PtrToStructure(faxJobPtr, faxJob);
                // Freed right after copying and before any subscriber check, so the block is
                // released even with no handler, and faxJobPtr must not be read after this.
                Marshal.FreeHGlobal(faxJobPtr);

                if (SendEvent != null)
                {
                    FaxSendEventArgs sendEventArgs;

                    // CompletedOn is the UTC time the callback ran, not a value from the library;
                    // Encoding is cast to FaxEncoding.
                    sendEventArgs = new FaxSendEventArgs
                    {
                        Channel = channel,
                        FaxResult = faxJob.FaxResult,
                        ConnectTime = faxJob.ConnectTime,
                        ConnectSpeed = faxJob.ConnectSpeed,
                        Encoding = (FaxEncoding) faxJob.Encoding,
                        ExtendedResult = faxJob.ExtendedResult,
                        PagesDelivered = faxJob.PagesDelivered,
                        RemoteId = faxJob.RemoteId,
                        Tag = faxJob.Tag,
                        CompletedOn = DateTime.UtcNow
                    };

                    SendEvent(sendEventArgs);
                }
            }
            catch (Exception ex)
            {
                // Swallowing here keeps a handler's exception from unwinding into the native
                // library.
                _log.Error(string.Format("[{0}] exception encountered in SendEvent: {1}", channel, ex.Message));
            }
        }

        private void ReceiveEventCallback(int channel, FaxReceive faxReceive)
        {
            try
            {
                // No subscriber means nothing to do; there is no unmanaged block to free on this
                // path.
                if (ReceiveEvent == null)
                    return;

                FaxReceiveEventArgs receiveEventArgs;

                // Field-for-field copy of FaxReceive; ScanResults is always 0 here.
                receiveEventArgs = new FaxReceiveEventArgs
                {
                    Channel = channel,
                    FaxResult = faxReceive.FaxResult,
                    PagesReceived = faxReceive.PagesReceived,
                    ConnectTime = faxReceive.ConnectTime,
                    ConnectSpeed = faxReceive.ConnectSpeed,
                    Encoding = faxReceive.Encoding,
                    ReceiveFile = faxReceive.ReceiveFile,
                    RemoteId = faxReceive.RemoteId,
                    CallingNumber = faxReceive.CallingNumber,
                    CalledNumber = faxReceive.CalledNumber,
                    RoutingInfo = faxReceive.RoutingInfo,
                    ReferredId = faxReceive.ReferredId,

                    ScanResults = 0 // no scanner in RenneLin.NET
                };

                ReceiveEvent(receiveEventArgs);
            }
            catch (Exception ex)
            {
                _log.Error(string.Format("[{0}] exception in ReceiveEvent: {1}", channel, ex.Message));
            }
        }

        /// <summary>
        /// Answers the library with null to reject, a non-empty local id to accept, or string.Empty
        /// to defer to the library's own checks. For example, Reject returns null, and Accept with
        /// LocalId "31" returns "31". Accept with no LocalId, an unlisted Action, no subscriber or
        /// an exception all return string.Empty.
        /// </summary>
        private string ValidateRouteCallback(int channel, string route, string callerId)
        {
            try
            {
                if (ValidateEvent != null)
                {
                    ValidateRouteEventArgs eventArgs;

                    eventArgs = new ValidateRouteEventArgs
                    {
                        Channel = channel,
                        Route = route,
                        CallerId = callerId
                    };
                    // Handlers write Action and LocalId into eventArgs, which is read back once
                    // all handlers have returned; later subscribers overwrite earlier ones.
                    ValidateEvent(eventArgs);

                    switch (eventArgs.Action)
                    {
                        case ValidateRouteAction.Accept:
                            if (!string.IsNullOrEmpty(eventArgs.LocalId))
                                return eventArgs.LocalId;
                            break;

                        case ValidateRouteAction.Reject:
                            // returning a null value will indicate that the call was not accepted
                            return null;
                    }
                }
            }
            catch (Exception ex)
            {
                // A thrown handler exception therefore falls through to string.Empty, the
                // library's default validation, rather than a rejection.
                _log.Error(string.Format("[{0}] exception in ValidateRoute: {1}", channel, ex.Message));
            }

            // returning an empty string will let the driver continue with its default validation routines
            return string.Empty;
        }

        /// <summary>
        /// Levels are compared exactly and with case; any other level string is silently dropped.
        /// </summary>
        private void LogMessageCallback(string level, string msg)
        {
            try
            {
                switch (level)
                {
                    case "FATAL":
                        _log.Fatal(msg);
                        break;
                    case "ERROR":
                        _log.Error(msg);
                        break;
                    case "WARN":
                        _log.Warn(msg);
                        break;
                    case "INFO":
                        _log.Info(msg);
                        break;
                    case "DEBUG":
                        _log.Debug(msg);
                        break;
                }
            }
            catch (Exception ex)
            {
                _log.Error("exception encountered in LogMessage: " + ex.Message);
            }
        }

        public int CancelFax(int channel)
        {
            return Eicon.CancelFax(channel);
        }

        /// <summary>
        /// Returns null for every route.
        /// </summary>
        public RouteInfo GetRouteInfo(string route)
        {
            return null;
        }

        /// <summary>
        /// Every import is Cdecl with ANSI strings and no last-error capture; there are no Suspend
        /// or Resume entries.
        /// </summary>
        private class Eicon
        {
            #region Eicon imports
            [DllImport("FaxDriver.Eicon.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int Start(string configPath, string servicePath);

            [DllImport("FaxDriver.Eicon.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int Stop();

            [DllImport("FaxDriver.Eicon.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetServiceDependencies();

            [DllImport("FaxDriver.Eicon.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetLogCallback(LogCallback logCallback);

            [DllImport("FaxDriver.Eicon.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetSendCallback(SendCallback sendCallback);

            [DllImport("FaxDriver.Eicon.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetReceiveCallback(ReceiveCallback receiveCallback);

            [DllImport("FaxDriver.Eicon.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetValidateCallback(ValidateCallback validateCallback);

            [DllImport("FaxDriver.Eicon.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetChannelCount();

            [DllImport("FaxDriver.Eicon.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetModuleCount();

            [DllImport("FaxDriver.Eicon.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetActiveChannelCount();

            [DllImport("FaxDriver.Eicon.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetDriverUtilization();

            /// <summary>
            /// The job travels as a raw pointer, so the block survives past the call instead of
            /// being released by the marshaller on return.
            /// </summary>
            [DllImport("FaxDriver.Eicon.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int SendFax(int channel, IntPtr faxJob, int wait);

            [DllImport("FaxDriver.Eicon.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int CancelFax(int channel);

            [DllImport("FaxDriver.Eicon.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetChannelInfo(int channel, ChannelInfo info);

            [DllImport("FaxDriver.Eicon.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int SetChannelInfo(int channel, ChannelInfo info, StatusCallback statusCallback);

            [DllImport("FaxDriver.Eicon.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetModuleInfo(int module, ModuleInfo info);
            #endregion
        }
    }
}
