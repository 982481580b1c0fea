/*
 * Runs one fax agent against a fax board driver and the database. Start brings up the board,
 * registers the agent and its ports, loads each port's settings into the ChannelConfig array and
 * starts a one-second timer. On each tick, Dispatch claims one queued transmission for each idle
 * channel that may send, renders its documents into a spool TIFF and hands it to the board. The
 * driver's events close the loop: OnSent records the outcome through Complete, OnValidate decides
 * whether to answer a call, and OnReceived stores the fax and routes it by the inbound rules.
 * `_lock` guards the started flag and the map of channels that are sending.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using FXC3.DL.DC;
using log4net;
using WelsaRix.Common;

namespace WelsaRix.FaxServer.Agent
{
    /// <summary>
    /// The running fax agent: its board driver, its row and ports in the database (fxtb_FaxAgents,
    /// fxtb_FaxChannels), the fax transmissions it takes from the queue and sends, and the faxes it
    /// receives, stored and routed by the inbound rules to the users' inboxes.
    /// </summary>
    public class FaxAgent
    {
        /// <summary>
        /// A single logger shared by every agent instance; all failures from database work and from
        /// the driver events are written here rather than thrown.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof(FaxAgent));

        private readonly DbConnectionString _conn;
        /// <summary>
        /// Start, Stop, Dispatch, CancelTransmission and OnSent take this lock, and `_sending` is
        /// read and written only while it is held.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>The transmission each channel is sending.</summary>
        private readonly Dictionary<int, long> _sending = new Dictionary<int, long>();
        /// <summary>
        /// Passed to the board with every channel's settings in ApplyChannel; it only writes the
        /// channel's state to the debug log.
        /// </summary>
        private readonly StatusCallback _statusCb;
        /// <summary>
        /// Created in Start and disposed in Stop; each tick calls Dispatch.
        /// </summary>
        private Timer _timer;

        public IFaxDriver Driver { get; private set; }
        public int AgentID { get; private set; }
        public string ServerName { get; private set; }
        public string ServerIP { get; private set; }
        public int Port { get; private set; }
        public string SpoolPath { get; private set; }
        public bool IsStarted { get; private set; }
        /// <summary>
        /// One entry per board channel, indexed by the driver's channel number. It stays null until
        /// the first Start.
        /// </summary>
        public ChannelConfig[] Channels { get; private set; }

        public FaxAgent(IFaxDriver driver, DbConnectionString conn, string serverName, string serverIP, int port, string spoolPath)
        {
            Driver = driver;
            _conn = conn;
            // A missing server name falls back to the machine name. Register matches the agent's
            // database row on this name without regard to case.
            ServerName = string.IsNullOrEmpty(serverName) ? Environment.MachineName : serverName;
            ServerIP = serverIP;
            Port = port;
            SpoolPath = string.IsNullOrEmpty(spoolPath) ? Path.GetTempPath() : spoolPath;
            _statusCb = (channel, state) => _log.DebugFormat("[{0}] state {1}", channel, state);
            // The handlers are attached once, here, so the driver can raise them before Start.
            // OnValidate checks IsStarted, so calls that arrive then are rejected.
            Driver.SendEvent += OnSent;
            Driver.ReceiveEvent += OnReceived;
            Driver.ValidateEvent += OnValidate;
        }

        /// <summary>Starts the board, registers the agent and its ports and begins taking the queue.</summary>
        public void Start()
        {
            lock (_lock)
            {
                // A second Start is ignored. A board reporting fewer than one started unit aborts
                // before anything is written to the database.
                if (IsStarted) return;
                if (Driver.Start() < 1) throw new InvalidOperationException("The fax board did not start.");
                // Register must run before LoadChannels, because it sets the AgentID that
                // LoadChannels queries by.
                Register();
                // Every channel begins with the ChannelConfig defaults (enabled, sending and
                // receiving, one ring, 60-second dial timeout). Only ports that have a database
                // row get overwritten in LoadChannels.
                Channels = Enumerable.Range(0, Driver.Channels).Select(c => new ChannelConfig()).ToArray();
                LoadChannels();
                IsStarted = true;
                // The due time is 0, but the first tick usually fails TryEnter while Start still
                // holds `_lock`. Dispatch then effectively begins on the next one-second tick.
                _timer = new Timer(_ => Dispatch(), null, 0, 1000);
            }
            _log.InfoFormat("Fax agent {0} ({1}) started with {2} channels", ServerName, AgentID, Channels.Length);
        }

        public void Stop()
        {
            lock (_lock)
            {
                if (!IsStarted) return;
                // IsStarted is cleared before the lock is released, so a Dispatch loop that runs
                // later stops, and OnValidate rejects new calls. Driver.Stop and the database
                // update run outside the lock.
                IsStarted = false;
                _timer.Dispose();
            }
            Driver.Stop();
            Execute("UPDATE dbo.fxtb_FaxAgents SET xIsActive = false WHERE xAgentID = @agent", "@agent", AgentID);
            _log.Info("Fax agent stopped");
        }

        /// <summary>The driver's channel number of a module's channel.</summary>
        public int ChannelOf(int module, int channel)
        {
            // Channels are numbered across modules in equal blocks. With 8 channels and 2 modules,
            // each module has 4 channels, so module 1, channel 2 maps to 6. Math.Max keeps a zero
            // module count from dividing by zero and treats the board as one module.
            return module * (Driver.Channels / Math.Max(Driver.Modules, 1)) + channel;
        }

        private void Register()
        {
            // Names and values alternate, the layout Params expects. Both statements below share
            // this array.
            object[] values = { "@name", ServerName, "@ip", ServerIP, "@port", Port, "@path", Driver.ServicePath ?? string.Empty, "@type", Driver.DriverType.ToString(), "@ports", Driver.Channels };
            // The agent row is found by server name, ignoring case, and refreshed with the current
            // address, driver and port count. RETURNING gives back its ID.
            var row = Query(@"UPDATE dbo.fxtb_FaxAgents SET xServerIP = @ip, xServerPort = @port, xIsActive = true, xServicePath = @path, xFaxDriverType = @type, xNumOfPorts = @ports
                              WHERE lower(xServerName) = lower(@name) RETURNING xAgentID", values);
            // No row was updated, so this server is new. It is inserted with its name doubling as
            // its label.
            if (row.Rows.Count == 0)
                row = Query(@"INSERT INTO dbo.fxtb_FaxAgents (xServerName, xServerLabel, xServerIP, xServerPort, xServicePath, xFaxDriverType, xNumOfPorts)
                              VALUES (@name, @name, @ip, @port, @path, @type, @ports) RETURNING xAgentID", values);
            AgentID = Convert.ToInt32(row.Rows[0][0]);
            // One channel row is created per board port, with the module number computed the same
            // way as in ChannelOf and stored as text. ON CONFLICT DO NOTHING leaves existing ports
            // and their saved settings untouched on every restart.
            Execute(@"INSERT INTO dbo.fxtb_FaxChannels (xAgentID, xPortNo, xModuleNo)
                      SELECT @agent, p, (p / @per)::text FROM generate_series(0, @ports - 1) p ON CONFLICT (xAgentID, xPortNo) DO NOTHING",
                "@agent", AgentID, "@ports", Driver.Channels, "@per", Driver.Channels / Math.Max(Driver.Modules, 1));
        }

        /// <summary>Takes the ports' settings from the database and hands their state to the board.</summary>
        public void LoadChannels()
        {
            // Every column read below must be present in the row. Convert.ToBoolean or ToInt32 on
            // a database null throws, and the exception leaves Start or the service call.
            foreach (DataRow r in Query("SELECT * FROM dbo.fxtb_FaxChannels WHERE xAgentID = @agent", "@agent", AgentID).Rows)
            {
                int c = Convert.ToInt32(r["xPortNo"]);
                // Port rows beyond the board's current channel count, for example after a smaller
                // board is fitted, are skipped rather than indexed.
                if (c < 0 || c >= Channels.Length) continue;
                var ch = Channels[c];
                ch.Enabled = Convert.ToBoolean(r["xEnabled"]);
                ch.SendEnabled = Convert.ToBoolean(r["xSendEnabled"]);
                ch.ReceiveEnabled = Convert.ToBoolean(r["xReceiveEnabled"]);
                ch.AnswerRings = Convert.ToInt32(r["xAnswerRings"]);
                ch.DialTimeout = Convert.ToInt32(r["xDialTimeOut"]);
                ch.LocalID = r["xLocalCSID"].ToString();
                ch.ToneDetectEnabled = Convert.ToBoolean(r["xToneDetectEnabled"]);
                ch.ToneDetectDigits = Convert.ToInt32(r["xToneDetectDigits"]);
                ch.ToneWaitTimeout = Convert.ToInt32(r["xToneWaitTimeOut"]);
                ch.DTMFToneType = r["xGreetingType"].ToString();
                ch.DTMFToneWav = r["xGreetingWavFile"].ToString();
                ch.HeaderStyle = r["xHeaderStyle"].ToString();
                ch.CustomHeader = r["xHeaderCustomString"].ToString();
                // Each port is handed to the board as soon as it is loaded. Channels without a row
                // are never applied here.
                ApplyChannel(c);
            }
        }

        /// <summary>Writes the ports' settings to the database.</summary>
        public void SaveChannels()
        {
            // Only the three enable flags are written. The other ChannelConfig fields live in
            // memory and are reloaded from the database by LoadChannels.
            for (int c = 0; c < Channels.Length; c++)
                Execute(@"UPDATE dbo.fxtb_FaxChannels SET xEnabled = @on, xSendEnabled = @send, xReceiveEnabled = @receive WHERE xAgentID = @agent AND xPortNo = @port",
                    "@on", Channels[c].Enabled, "@send", Channels[c].SendEnabled, "@receive", Channels[c].ReceiveEnabled, "@agent", AgentID, "@port", c);
        }

        public void ApplyChannel(int channel)
        {
            // The board receives just the channel, its module (computed as in ChannelOf) and the
            // enabled flag as 1 or 0.
            var info = new ChannelInfo { Channel = channel, Module = channel / (Driver.Channels / Math.Max(Driver.Modules, 1)), Enabled = Channels[channel].Enabled ? 1 : 0 };
            Driver.SetChannelInfo(channel, info, _statusCb);
        }

        /// <summary>The board's state of a channel (0 idle, 1 sending, 2 receiving).</summary>
        public int ChannelState(int channel)
        {
            var info = new ChannelInfo();
            // -1 means the driver did not report success. Dispatch then skips the channel, and
            // callers in the service treat it as unknown or inactive.
            return Driver.GetChannelInfo(channel, ref info) == 1 ? info.State : -1;
        }

        /// <summary>Asks the board to stop sending a transmission; false when no channel is sending it.</summary>
        public bool CancelTransmission(long transmitID)
        {
            int channel;
            // A reverse lookup over the channel-to-transmission map. DefaultIfEmpty(-1) makes "not
            // sending" come out as channel -1.
            lock (_lock) channel = _sending.Where(s => s.Value == transmitID).Select(s => s.Key).DefaultIfEmpty(-1).First();
            // True only when a channel is found and the driver's CancelFax returns 1. The outcome
            // itself arrives later through OnSent.
            return channel >= 0 && Driver.CancelFax(channel) == 1;
        }

        /// <summary>Hands each idle channel that may send the next transmission of the queue.</summary>
        private void Dispatch()
        {
            // TryEnter makes a tick that finds the lock held, by an earlier slow tick, Start, Stop
            // or OnSent, return at once instead of queueing behind it.
            if (!Monitor.TryEnter(_lock)) return;
            try
            {
                // IsStarted is tested on every pass, so a Stop that slips in between ticks ends
                // the loop.
                for (int c = 0; IsStarted && c < Channels.Length; c++)
                {
                    // A channel is offered work only if it is enabled, may send, is not already
                    // carrying a transmission of this agent, and the board reports state 0.
                    if (!Channels[c].Enabled || !Channels[c].SendEnabled || _sending.ContainsKey(c) || ChannelState(c) != 0) continue;
                    // One statement claims the highest-priority, oldest eligible transmission. FOR
                    // UPDATE SKIP LOCKED lets several agents poll the same queue without taking
                    // the same row. The transmission, its transact and its message are all set to
                    // status 7, the status Complete later looks for. The fax row records this
                    // agent and port, adds an attempt and clears the last completion date and
                    // error.
                    var next = Query(@"WITH t AS (SELECT x.xMsgTransmitID FROM dbo.fxtb_Messages_Transmits_All x
                                                  JOIN dbo.fxtb_Messages_Transmits_2 f ON f.xMsgTransmitID = x.xMsgTransmitID
                                                  JOIN dbo.fxtb_Messages m ON m.xMessageID = x.xMessageID
                                                  WHERE x.xStatusID = 5 AND (m.xStatusID IN (5, 7) OR m.xStatusID = 6 AND m.xScheduleDate <= localtimestamp)
                                                  ORDER BY m.xPriority DESC, x.xMsgTransmitID LIMIT 1 FOR UPDATE OF x SKIP LOCKED),
                                            a AS (UPDATE dbo.fxtb_Messages_Transmits_All x SET xStatusID = 7 FROM t WHERE x.xMsgTransmitID = t.xMsgTransmitID
                                                  RETURNING x.xMsgTransmitID, x.xMsgTransactID, x.xMessageID),
                                            s AS (UPDATE dbo.fxtb_Messages_Transacts r SET xStatusID = 7 FROM a WHERE r.xMsgTransactID = a.xMsgTransactID),
                                            m AS (UPDATE dbo.fxtb_Messages m SET xStatusID = 7 FROM a WHERE m.xMessageID = a.xMessageID)
                                       UPDATE dbo.fxtb_Messages_Transmits_2 f SET xAgentID = @agent, xPortNo = @port, xAttempts = f.xAttempts + 1,
                                              xStartDate = now() AT TIME ZONE 'UTC', xCompleteDate = NULL, xErrorMsg = ''
                                       FROM a WHERE f.xMsgTransmitID = a.xMsgTransmitID RETURNING f.xMsgTransmitID, f.xFaxNumber, a.xMessageID",
                        "@agent", AgentID, "@port", c);
                    // An empty result means nothing is queued, so the remaining idle channels are
                    // not queried on this tick.
                    if (next.Rows.Count == 0) return;
                    // The transmission is sent while `_lock` is still held, so the `_sending`
                    // write in Send is guarded as well.
                    Send(c, Convert.ToInt64(next.Rows[0][0]), next.Rows[0][1].ToString(), Convert.ToInt64(next.Rows[0][2]));
                }
            }
            catch (Exception ex)
            {
                _log.Error("Taking the queue failed", ex);
            }
            finally
            {
                Monitor.Exit(_lock);
            }
        }

        /// <summary>The fax TIFF a transmission is sent from, while the board sends it.</summary>
        private string SpoolFile(long transmitID) { return Path.Combine(SpoolPath, "fxagent_" + transmitID + ".tif"); }

        /// <summary>Renders the message's documents as one fax TIFF and hands it to the board.</summary>
        private void Send(int channel, long transmitID, string number, long messageID)
        {
            // The spool path is derived from the transmission ID alone, so OnSent can rebuild it
            // from the job's tag to delete the file.
            string file = SpoolFile(transmitID);
            var pages = new List<byte[]>();
            // The ORDER BY sorts the boolean `xDocTypeID <> 2`; false sorts first, so type-2
            // documents lead and the rest follow by xSeq.
            try
            {
                // A cover page goes first.
                foreach (DataRow d in Query("SELECT xDocName, xDocTypeID, xFileBytes, xFaxImage FROM dbo.fxtb_Messages_Documents WHERE xMessageID = @id ORDER BY xDocTypeID <> 2, xSeq", "@id", messageID).Rows)
                {
                    int count;
                    // An already stored fax image is used as it is. Otherwise the original file
                    // bytes are rendered from the document's name and type.
                    var fax = d["xFaxImage"] as byte[] ?? FXC3.DocumentFactory.Render.Document(d["xFileBytes"] as byte[], d["xDocName"].ToString(), Convert.ToInt32(d["xDocTypeID"]), out count);
                    // A document that renders to null is skipped, and the message is still sent
                    // with the pages that remain.
                    if (fax == null)
                    {
                        _log.WarnFormat("[{0}] message {1}: document {2} cannot be rendered as fax pages, left out", channel, messageID, d["xDocName"]);
                        continue;
                    }
                    pages.Add(fax);
                }
                // When no page survives, the transmission is failed with 0 pages and the board is
                // never called.
                if (pages.Count == 0)
                {
                    Complete(transmitID, FaxResult.Failed, 0, "The message has no document that can be sent as a fax.");
                    return;
                }
                // A single rendered image is written directly; two or more are joined into one
                // multi-page file first.
                File.WriteAllBytes(file, pages.Count == 1 ? pages[0] : FXC3.DocumentFactory.Render.JoinFaxPages(pages));
            }
            catch (Exception ex)
            {
                _log.Error("Rendering message " + messageID + " failed", ex);
                // Any rendering or file-write failure also fails the transmission here. The
                // channel is not marked as sending, so the next tick may give it other work.
                Complete(transmitID, FaxResult.Failed, 0, "The documents could not be rendered: " + ex.Message);
                return;
            }
            // The channel is marked before SendFax, so CancelTransmission can find the
            // transmission and OnSent can clear it.
            _sending[channel] = transmitID;
            // Tag carries the transmission ID as text. OnSent parses it back, because the driver
            // event reports only the channel and the tag.
            var job = new FaxJob { DialNumber = number, FaxFile = file, Tag = transmitID.ToString() };
            _log.InfoFormat("[{0}] sending transmission {1} to {2}", channel, transmitID, number);
            Driver.SendFax(channel, ref job, false);
        }

        private void OnSent(FaxSendEventArgs e)
        {
            long transmitID;
            // An event whose tag is not a number is not one this agent started, and is ignored
            // without touching any channel or record.
            if (!long.TryParse(e.Tag, out transmitID)) return;
            lock (_lock)
            {
                // The range check keeps a bad channel number from the driver from indexing outside
                // Channels. The outcome is still recorded below.
                if (e.Channel >= 0 && e.Channel < Channels.Length)
                {
                    _sending.Remove(e.Channel);
                    Channels[e.Channel].ConnectTime = e.ConnectTime;
                    Channels[e.Channel].ConnectSpeed = e.ConnectSpeed;
                    Channels[e.Channel].CurrentPage = e.PagesDelivered;
                }
            }
            // The spool file is no longer needed once the board has finished with it, whether or
            // not the fax was delivered.
            File.Delete(SpoolFile(transmitID));
            _log.InfoFormat("[{0}] transmission {1}: {2}, {3} pages", e.Channel, transmitID, e.FaxResult, e.PagesDelivered);
            // Any result other than Success is recorded with an error message naming the driver's
            // result, for example "The fax was not delivered: Failed.".
            Complete(transmitID, e.FaxResult, e.PagesDelivered, e.FaxResult == FaxResult.Success ? string.Empty : "The fax was not delivered: " + e.FaxResult + ".");
        }

        /// <summary>Records a transmission's outcome, and its message's once no transmission of it is
        /// waiting or being sent (paused: one is paused; sent: all delivered; failed: one failed), moving
        /// it out of the Outbox when sent or failed.</summary>
        private void Complete(long transmitID, FaxResult result, int pages, string error)
        {
            // Failures are logged and swallowed, so OnSent and Send never pass a database error
            // back to the driver or the timer.
            try
            {
                // The fax row always receives the page count, completion time and error. The
                // transmission and transact statuses change only if they are still 7, so an
                // outcome arriving after another status was set does not overwrite it. Success
                // maps to 0, Cancelled to 15 and every other result to 1.
                Execute(@"WITH f AS (UPDATE dbo.fxtb_Messages_Transmits_2 SET xPageCountSent = @pages, xCompleteDate = now() AT TIME ZONE 'UTC', xErrorMsg = @error
                                     WHERE xMsgTransmitID = @id),
                               a AS (UPDATE dbo.fxtb_Messages_Transmits_All SET xStatusID = @status WHERE xMsgTransmitID = @id AND xStatusID = 7 RETURNING xMsgTransactID)
                          UPDATE dbo.fxtb_Messages_Transacts r SET xStatusID = @status FROM a WHERE r.xMsgTransactID = a.xMsgTransactID AND r.xStatusID = 7",
                    "@id", transmitID, "@pages", pages, "@error", error,
                    "@status", result == FaxResult.Success ? 0 : result == FaxResult.Cancelled ? 15 : 1);
                // The message is recomputed only while it is at 7. The first CASE branch that
                // finds a transmission at that status wins, in the order 7, 5, 23, then 1 or 15
                // (giving 1), else 0. For example, one transmission at 0 and one at 15 gives 1. A
                // result of 0 moves the owner's entry from folder 1002 to 1003, and 1 moves it to
                // 1004.
                Execute(@"WITH m AS (UPDATE dbo.fxtb_Messages m SET xStatusID = CASE
                                         WHEN EXISTS (SELECT 1 FROM dbo.fxtb_Messages_Transmits_All x WHERE x.xMessageID = m.xMessageID AND x.xStatusID = 7) THEN 7
                                         WHEN EXISTS (SELECT 1 FROM dbo.fxtb_Messages_Transmits_All x WHERE x.xMessageID = m.xMessageID AND x.xStatusID = 5) THEN 5
                                         WHEN EXISTS (SELECT 1 FROM dbo.fxtb_Messages_Transmits_All x WHERE x.xMessageID = m.xMessageID AND x.xStatusID = 23) THEN 23
                                         WHEN EXISTS (SELECT 1 FROM dbo.fxtb_Messages_Transmits_All x WHERE x.xMessageID = m.xMessageID AND x.xStatusID IN (1, 15)) THEN 1
                                         ELSE 0 END
                                     WHERE m.xMessageID = (SELECT xMessageID FROM dbo.fxtb_Messages_Transmits_All WHERE xMsgTransmitID = @id) AND m.xStatusID = 7
                                     RETURNING m.xMessageID, m.xUserID, m.xStatusID)
                          UPDATE dbo.fxtb_Users_Messages um SET xFolderID = CASE m.xStatusID WHEN 0 THEN 1003 ELSE 1004 END
                          FROM m WHERE um.xMessageID = m.xMessageID AND um.xUserID = m.xUserID AND um.xFolderID = 1002 AND m.xStatusID IN (0, 1)", "@id", transmitID);
            }
            catch (Exception ex)
            {
                _log.Error("Recording transmission " + transmitID + " failed", ex);
            }
        }

        /// <summary>A call is answered on a channel that may receive, under the channel's local ID.</summary>
        private void OnValidate(ValidateRouteEventArgs e)
        {
            // Reject whenever the agent is stopped, the channel number is outside Channels, or the
            // channel is disabled or may not receive.
            bool receive = IsStarted && e.Channel >= 0 && e.Channel < Channels.Length && Channels[e.Channel].Enabled && Channels[e.Channel].ReceiveEnabled;
            e.Action = receive ? ValidateRouteAction.Accept : ValidateRouteAction.Reject;
            // The channel's local ID is offered only with an accepted call; a rejected call gets
            // null.
            e.LocalId = receive ? Channels[e.Channel].LocalID : null;
        }

        /// <summary>Stores a received fax as an inbound message and puts it in the inboxes of the users
        /// the first matching inbound rule names (its user, or its group's members); a fax that no rule
        /// routes goes to the system administrators' Unrouted folder.</summary>
        private void OnReceived(FaxReceiveEventArgs e)
        {
            try
            {
                // An unsuccessful reception is only logged. No message or document is stored for
                // it.
                if (e.FaxResult != FaxResult.Success)
                {
                    _log.WarnFormat("[{0}] receiving from {1} failed: {2}", e.Channel, e.CallingNumber, e.FaxResult);
                    return;
                }
                // These are the tokens inbound rules may test in Matches. The dictionary ignores
                // case, so a rule may write a token in any case.
                var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                {
                    { "MESSAGE.XSACT.XMIT.PORT_NO", e.Channel.ToString() }, { "MESSAGE.XSACT.XMIT.ROUTE_DIGITS", e.RoutingInfo ?? string.Empty },
                    { "MESSAGE.XSACT.XMIT.CALLER_ID", e.CallingNumber ?? string.Empty }, { "MESSAGE.XSACT.XMIT.REMOTE_CSID", e.RemoteId ?? string.Empty },
                    { "MESSAGE.XSACT.XMIT.SERVER_NAME", ServerName }, { "MESSAGE.XSACT_PAGE_COUNT", e.PagesReceived.ToString() }
                };
                // RouteUsers returns an empty list both when no rule matches and when the matching
                // rule names no active user. Both cases fall back below.
                var users = RouteUsers(fields);
                int folder = 1001;
                // The fax goes to every active user with role 1, in folder 1008 instead of 1001.
                if (users.Count == 0)
                {
                    folder = 1008;
                    users = Query("SELECT xUserID FROM dbo.fxtb_Users WHERE xRoleID = 1 AND xIsActive ORDER BY xUserID").Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r[0])).ToList();
                }
                // The first routed user owns the message. With no user at all, owner 0 becomes
                // NULL through NULLIF, and the domain falls back to 1.
                long owner = users.DefaultIfEmpty(0).First();
                // The message is inserted with type 2 and status 0, the remote ID as sender and
                // the calling number in the subject.
                var id = Convert.ToInt64(Query(@"INSERT INTO dbo.fxtb_Messages (xMsgTypeID, xUserID, xDomainID, xSenderName, xSubject, xStatusID)
                                                 SELECT 2, NULLIF(@owner, 0), COALESCE((SELECT xDomainID FROM dbo.fxtb_Users WHERE xUserID = @owner), 1), @remote, @subject, 0
                                                 RETURNING xMessageID",
                    "@owner", owner, "@remote", e.RemoteId ?? string.Empty, "@subject", "Fax from " + e.CallingNumber).Rows[0][0]);
                // The message number is the ID zero-padded to eight digits (42 becomes 00000042).
                // The received TIFF becomes document 1. A transact and a transmission, both at
                // status 0, record the call, with the start time set back by the connect time in
                // seconds. Each routed user gets an entry in the chosen folder; an empty user
                // array inserts none.
                Execute(@"UPDATE dbo.fxtb_Messages SET xMessageNo = lpad(xMessageID::text, 8, '0') WHERE xMessageID = @id;
                          INSERT INTO dbo.fxtb_Messages_Documents (xMessageID, xSeq, xDocName, xDocTypeID, xFaxImage, xPageCount) VALUES (@id, 1, 'fax.tif', 1, @fax, @pages);
                          WITH r AS (INSERT INTO dbo.fxtb_Messages_Transacts (xMessageID, xStatusID) VALUES (@id, 0) RETURNING xMsgTransactID),
                               x AS (INSERT INTO dbo.fxtb_Messages_Transmits_All (xMessageID, xMsgTransactID, xBaseAddrTypeID, xStatusID)
                                     SELECT @id, r.xMsgTransactID, 2, 0 FROM r RETURNING xMsgTransmitID, xMsgTransactID)
                          INSERT INTO dbo.fxtb_Messages_Transmits_2 (xMsgTransmitID, xMsgTransactID, xFaxNumber, xPageCountSent, xAttempts, xStartDate, xCompleteDate, xAgentID, xPortNo)
                          SELECT x.xMsgTransmitID, x.xMsgTransactID, @caller, @pages, 1, now() AT TIME ZONE 'UTC' - make_interval(secs => @seconds), now() AT TIME ZONE 'UTC', @agent, @port FROM x;
                          INSERT INTO dbo.fxtb_Users_Messages (xUserID, xMessageID, xFolderID) SELECT u, @id, @folder FROM unnest(@users) u",
                    "@id", id, "@fax", File.ReadAllBytes(e.ReceiveFile), "@pages", e.PagesReceived, "@caller", e.CallingNumber ?? string.Empty,
                    "@seconds", (double)e.ConnectTime, "@agent", AgentID, "@port", e.Channel, "@folder", folder, "@users", users.ToArray());
                _log.InfoFormat("[{0}] received {1} pages from {2} as message {3} for {4} user(s)", e.Channel, e.PagesReceived, e.CallingNumber, id, users.Count);
            }
            catch (Exception ex)
            {
                _log.Error("Storing a received fax failed", ex);
            }
        }

        /// <summary>The active users that the first active inbound rule (by priority) matching the call names.</summary>
        private List<long> RouteUsers(Dictionary<string, string> fields)
        {
            // Local time is used, so the rule's day and time window are compared against the
            // server's clock.
            var now = DateTime.Now;
            // Rules are tried by priority, with ties broken by ID, and the first one that passes
            // both tests decides the routing.
            foreach (DataRow r in Query("SELECT * FROM dbo.fxtb_IBRoutes WHERE xIsActive ORDER BY xPriority, xIBRouteID").Rows)
            {
                // A restricted rule applies only on a listed day (the .NET DayOfWeek number,
                // Sunday being 0, in a comma list) and between its begin and end times, inclusive.
                // Zero-padded "HH:mm" strings compare in time order, so "08:30" falls between
                // "08:00" and "17:30".
                if (Convert.ToBoolean(r["xIsRestrict"]) && !(r["xValidDay"].ToString().Split(',').Contains(((int)now.DayOfWeek).ToString())
                        && string.CompareOrdinal(now.ToString("HH:mm"), r["xValidBeginTime"].ToString()) >= 0
                        && string.CompareOrdinal(now.ToString("HH:mm"), r["xValidEndTime"].ToString()) <= 0))
                    continue;
                if (!Matches(r["xRouteByString"].ToString(), fields)) continue;
                // Destination type 11 names one user by ID and 12 names a user group whose members
                // are taken. Any other type yields no users, and since this rule still wins, the
                // fax falls back to the administrators.
                return Query(@"SELECT u.xUserID FROM dbo.fxtb_Users u WHERE u.xIsActive AND (@type = 11 AND u.xUserID::text = @dest
                                   OR @type = 12 AND u.xUserID IN (SELECT xUserID FROM dbo.fxtb_UserGroups_Members WHERE xUserGrpID::text = @dest)) ORDER BY u.xUserID",
                    "@type", Convert.ToInt32(r["xDestTypeID"]), "@dest", r["xDestExprID"].ToString()).Rows.Cast<DataRow>().Select(u => Convert.ToInt64(u[0])).ToList();
            }
            return new List<long>();
        }

        /// <summary>Whether a rule's conditions ("$$TOKEN$$ = value", joined by AND / OR, read from the
        /// left) hold for the call; a token the call has no value for is empty.</summary>
        public static bool Matches(string rule, Dictionary<string, string> fields)
        {
            // Null until the first condition is read, so an empty rule, or one with no
            // recognisable condition, yields false.
            bool? result = null;
            // The first condition has no join before it; starting at AND lets the first result
            // simply become the running value.
            string join = "AND";
            // Each match is one "$$TOKEN$$ op value" condition. The value is the shortest text up
            // to either an AND or OR followed by another $$ token, or the end of the rule, so AND
            // inside a value that is not followed by a token stays part of the value.
            foreach (Match m in Regex.Matches(rule ?? string.Empty, @"\$\$(?<token>[^$]+)\$\$\s*(?<op>[=<>])\s*(?<value>.*?)\s*(?:\b(?<join>AND|OR)\b\s*(?=\$\$)|$)", RegexOptions.IgnoreCase))
            {
                string actual;
                fields.TryGetValue(m.Groups["token"].Value, out actual);
                actual = actual ?? string.Empty;
                string expected = m.Groups["value"].Value;
                double a, b;
                // "=" compares text without regard to case. "<" and ">" compare numbers and are
                // false when either side does not parse, so an empty or missing token never
                // satisfies them.
                bool holds = m.Groups["op"].Value == "=" ? string.Equals(actual, expected, StringComparison.OrdinalIgnoreCase)
                    : double.TryParse(actual, out a) && double.TryParse(expected, out b) && (m.Groups["op"].Value == ">" ? a > b : a < b);
                // Conditions fold strictly left to right with no precedence, so "A OR B AND C" is
                // (A OR B) AND C. For example, with port 1 and 7 pages,
                // "$$MESSAGE.XSACT.XMIT.PORT_NO$$ = 3 OR $$MESSAGE.XSACT_PAGE_COUNT$$ > 5" gives
                // false, then false OR true, so true.
                result = result == null ? holds : join == "OR" ? result.Value || holds : result.Value && holds;
                // The join captured after this condition applies to the next one; the last
                // condition captures an empty join.
                join = m.Groups["join"].Value.ToUpperInvariant();
            }
            return result ?? false;
        }

        /// <summary>
        /// Query and Execute take alternating parameter names and values and run on the agent's
        /// connection string.
        /// </summary>
        private DataTable Query(string sql, params object[] nameValues)
        {
            return DbUtil.ExecuteQuery(sql, Params(nameValues), _conn);
        }

        private void Execute(string sql, params object[] nameValues)
        {
            DbUtil.ExecuteNonQuery(sql, Params(nameValues), _conn);
        }

        private static DataParameterCollection Params(object[] nameValues)
        {
            var p = new DataParameterCollection();
            // Pairs are read two at a time, so an odd-length list throws when the last name has no
            // value. Every parameter is passed as DbType.Object, leaving its type to the value.
            for (int i = 0; i < nameValues.Length; i += 2)
                p.Add(new InputDataParameter((string)nameValues[i], nameValues[i + 1], DbType.Object));
            return p;
        }
    }

    /// <summary>A channel's settings, as the portal configures them, and its last call's figures.</summary>
    public class ChannelConfig
    {
        /// <summary>
        /// The defaults apply to ports that have no database row: enabled for sending and
        /// receiving, one answer ring and a 60-second dial timeout.
        /// </summary>
        public bool Enabled = true, SendEnabled = true, ReceiveEnabled = true, ToneDetectEnabled;
        public int AnswerRings = 1, DialTimeout = 60, ToneDetectDigits, ToneWaitTimeout;
        public float DTMFTerminator;
        public string HeaderStyle = string.Empty, CustomHeader = string.Empty, LocalID = string.Empty, RemoteID = string.Empty,
            DTMFToneType = string.Empty, DTMFToneWav = string.Empty, RecvFormat = "TIFF";
        /// <summary>
        /// Figures from the channel's last completed send, filled in by OnSent and read through the
        /// service.
        /// </summary>
        public int ConnectTime, ConnectSpeed, CurrentPage;
    }
}
