/*
 * Adapts the native FaxDriver.Brooktrout.dll library to IFaxDriver. The constructor registers four
 * managed callbacks with the library. Start looks up a configuration directory in the registry
 * before starting the driver, and most other members forward straight to the P/Invoke declarations
 * in the nested Brooktrout class. Outbound, SendFax copies a FaxJob into AllocHGlobal memory and
 * passes the pointer. Inbound, the library calls the private callbacks, which copy native data
 * into event-args objects and raise SendEvent, ReceiveEvent or ValidateEvent; the only FreeHGlobal
 * in the class is in SendEventCallback. Every callback catches and logs its own exceptions, so
 * none propagates back into the native caller.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using WelsaRix.Common;
using WelsaRix.FaxServer.Properties;
using log4net;
using Microsoft.Win32;

namespace WelsaRix.FaxServer.Drivers
{
    // wrapper for FaxDriver.Brooktrout.dll
    public class BrooktroutDriver : WelsaRix.Common.IFaxDriver
    {
        // brooktrout driver callback delegates
        LogCallback _logCb;
        /// <summary>
        /// These fields, together with _logCb, keep every delegate handed to the library reachable
        /// for the lifetime of this object. The library holds only a function pointer, so a
        /// garbage-collected delegate would leave later callbacks calling into freed memory.
        /// </summary>
        SendCallback _sendCb;
        ReceiveCallback _receiveCb;
        ValidateCallback _validateCb;

        /// <summary>
        /// Directory of the file named by the btcall registry value. Start sets it and passes it to
        /// the library's Start, and it stays null until Start has read it.
        /// </summary>
        string _configPath;

        private static readonly ILog _log = LogManager.GetLogger(typeof(BrooktroutDriver));

        /// <summary>
        /// Registration happens here, before Start, so the library can log and raise events as soon
        /// as it runs. Because these are P/Invoke calls, construction throws DllNotFoundException
        /// when FaxDriver.Brooktrout.dll cannot be loaded.
        /// </summary>
        public BrooktroutDriver()
        {
            // setup driver callbacks
            _logCb = LogMessageCallback;
            // The field is passed rather than the method group, so the library receives the very
            // delegate instance the field keeps alive; the next three registrations follow the
            // same pattern.
            Brooktrout.SetLogCallback(_logCb);

            _sendCb = SendEventCallback;
            Brooktrout.SetSendCallback(_sendCb);

            _receiveCb = ReceiveEventCallback;
            Brooktrout.SetReceiveCallback(_receiveCb);

            _validateCb = ValidateRouteCallback;
            Brooktrout.SetValidateCallback(_validateCb);
        }

        public string ModuleName
        {
            get { return "FaxDriver.Brooktrout.dll"; }
        }

        public FaxDriverType DriverType
        {
            get { return FaxDriverType.Brooktrout; }
        }

        public bool IsManaged
        {
            get { return false; }
        }

        /// <summary>
        /// Passed as the second argument of the library's Start, so assign it before calling Start;
        /// an unset value reaches the library as a null string.
        /// </summary>
        public string ServicePath { get; set; }

        public string ServiceDependencies
        {
            // PtrToStringAnsi copies the native ANSI text into a managed string and returns null
            // for a zero pointer; the native buffer is not released here.
            get { return Marshal.PtrToStringAnsi(Brooktrout.GetServiceDependencies()); }
        }

        /// <summary>
        /// This and the three counters below query the library on every read and cache nothing, so
        /// two reads can differ while calls are in progress.
        /// </summary>
        public int Channels
        {
            get { return Brooktrout.GetChannelCount(); }
        }

        public int ActiveChannels
        {
            get { return Brooktrout.GetActiveChannelCount(); }
        }

        public int Utilization
        {
            get { return Brooktrout.GetDriverUtilization(); }
        }

        public int Modules
        {
            get { return Brooktrout.GetModuleCount(); }
        }

        public event FaxSendEvent SendEvent;
        public event FaxReceiveEvent ReceiveEvent;
        public event ValidateRouteEvent ValidateEvent;

        public void Dispose()
        {
        }

        /// <summary>
        /// Returns 0 without calling the library when the registry lookup fails; otherwise it
        /// returns the library's own Start result unchanged.
        /// </summary>
        public int Start()
        {
            // get the configuration path from the registry
            RegistryKey key = Registry.LocalMachine.OpenSubKey(Resources.str_BostonServiceKey);
            if (key == null)
            {
                _log.Error("the driver configuration path is not defined");
                return 0;
            }

            // GetValue returns null for a missing value, which the IsNullOrEmpty check catches
            // along with an empty string; the key is closed first because only this text is needed
            // afterwards.
            string file = (string)key.GetValue("btcall");
            key.Close();
            if (string.IsNullOrEmpty(file))
            {
                _log.Error("error reading configuration path from the registry");
                return 0;
            }

            // Only the directory is kept: a value of C:\cfg\btcall.cfg yields C:\cfg.
            _configPath = Path.GetDirectoryName(file);
            _log.Info("configuration path: " + _configPath);

            return Brooktrout.Start(_configPath, ServicePath);
        }

        /// <summary>
        /// All four arguments are ignored, so this behaves exactly like Start().
        /// </summary>
        public int Start(string serviceAddress, string account, string user, string password)
        {
            // EtherFax only
            return Start();
        }

        public int Stop()
        {
            return Brooktrout.Stop();
        }

        public void Suspend()
        {
            Brooktrout.Suspend();
        }

        public void Resume()
        {
            Brooktrout.Resume();
        }

        /// <summary>
        /// Forwards to the library and returns its status code unchanged, as do GetChannelInfo and
        /// SetChannelInfo below.
        /// </summary>
        public int GetModuleInfo(int module, ref ModuleInfo info)
        {
            return Brooktrout.GetModuleInfo(module, info);
        }

        public int GetChannelInfo(int channel, ref ChannelInfo info)
        {
            return Brooktrout.GetChannelInfo(channel, info);
        }

        /// <summary>
        /// The library receives statusCb as a function pointer, but this class keeps no reference
        /// to it. The caller must therefore keep that delegate alive for as long as the library may
        /// call it.
        /// </summary>
        public int SetChannelInfo(int channel, ChannelInfo info, StatusCallback statusCb)
        {
            return Brooktrout.SetChannelInfo(channel, info, statusCb);
        }

        public FaxResult SendFax(int channel, ref FaxJob faxJob, bool wait)
        {
            // The block is sized from the marshalled layout of FaxJob, not from its managed size.
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(faxJob));
            // fDeleteOld is false because the freshly allocated block holds no earlier structure
            // whose fields would need releasing.
            Marshal.StructureToPtr(faxJob, ptr, false);

            // The bool becomes the library's int flag (true as 1, false as 0), and the library's
            // int result is cast straight to FaxResult.
            return (FaxResult) Brooktrout.SendFax(channel, ptr, wait ? 1 : 0);
        }

        /// <summary>
        /// Runs when the library reports a finished send. Handlers execute synchronously inside
        /// this call, so the library's call does not return until they finish.
        /// </summary>
        private void SendEventCallback(int channel, IntPtr faxJobPtr)
        {
            try
            {
                FaxJob faxJob = new FaxJob();
                // This overload fills the existing faxJob object field by field from the native
                // block.
                Marshal.PtrToStructure(faxJobPtr, faxJob);
                // The block is freed as soon as it is copied, whether or not any handler is
                // subscribed, so nothing after this line may read faxJobPtr.
                Marshal.FreeHGlobal(faxJobPtr);

                if (SendEvent != null)
                {
                    FaxSendEventArgs sendEventArgs;

                    // CompletedOn is stamped in UTC when the callback runs rather than taken from
                    // the library's data. The other fields are copied as they stand, with Encoding
                    // cast to FaxEncoding.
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
                // Logging instead of rethrowing keeps a handler's exception from unwinding into
                // the native library.
                _log.Error(string.Format("[{0}] exception encountered in SendEvent: {1}", channel, ex.Message));
            }
        }

        private void ReceiveEventCallback(int channel, FaxReceive faxReceive)
        {
            try
            {
                // With no subscriber the call ends here; unlike the send path, there is no
                // unmanaged block to release.
                if (ReceiveEvent == null)
                    return;

                FaxReceiveEventArgs receiveEventArgs;

                // Copies each FaxReceive field into the event args; ScanResults is always 0 on
                // this path.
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
        /// Builds the library's answer from ValidateEvent: null rejects the call, a non-empty
        /// string accepts it with that local id, and an empty string returns the decision to the
        /// library. For example, Accept with LocalId "200" returns "200". Accept with an empty
        /// LocalId, any other Action, no subscriber or a thrown exception all end in string.Empty.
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
                    // Handlers report their decision through eventArgs.Action and
                    // eventArgs.LocalId, which are read only after every handler has run; with
                    // several subscribers, later handlers overwrite values set by earlier ones.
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
                // A failing handler therefore falls back to the library's default validation
                // instead of rejecting the call.
                _log.Error(string.Format("[{0}] exception in ValidateRoute: {1}", channel, ex.Message));
            }

            // returning an empty string will let the driver continue with its default validation routines
            return string.Empty;
        }

        /// <summary>
        /// Level names must match exactly and with case, so any other string, such as "warn" or
        /// "TRACE", is dropped without being logged.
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
            return Brooktrout.CancelFax(channel);
        }

        /// <summary>
        /// Returns null for every route.
        /// </summary>
        public RouteInfo GetRouteInfo(string route)
        {
            return null;
        }

        /// <summary>
        /// Every import uses the Cdecl calling convention and marshals strings as ANSI.
        /// SetLastError is false, so Marshal.GetLastWin32Error carries nothing from these calls.
        /// </summary>
        private class Brooktrout
        {
            #region Brooktrout imports
            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int Start(string configPath, string servicePath);

            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int Stop();

            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern void Suspend();

            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern void Resume();

            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetServiceDependencies();

            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetLogCallback(LogCallback logCallback);

            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetSendCallback(SendCallback sendCallback);

            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetReceiveCallback(ReceiveCallback receiveCallback);

            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetValidateCallback(ValidateCallback validateCallback);

            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetChannelCount();

            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetModuleCount();

            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetActiveChannelCount();

            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetDriverUtilization();

            /// <summary>
            /// The job arrives as a raw pointer rather than a marshalled structure, so the block
            /// outlives the call instead of being released by the marshaller when SendFax returns.
            /// </summary>
            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int SendFax(int channel, IntPtr faxJob, int wait);

            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int CancelFax(int channel);

            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetChannelInfo(int channel, ChannelInfo info);

            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int SetChannelInfo(int channel, ChannelInfo info, StatusCallback statusCallback);

            [DllImport("FaxDriver.Brooktrout.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetModuleInfo(int module, ModuleInfo info);
            #endregion
        }
    }
}
