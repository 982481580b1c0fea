/*
 * Exposes the running FaxAgent over WCF as one shared service instance that accepts concurrent
 * calls. Setters change the agent's in-memory ChannelConfig entries; only ConfigureEnableChan
 * pushes its change to the board at once. FaxServerCommit saves the three enable flags to the
 * database, and FaxServerUpdate or ConfigureAllChannels reload every saved setting and apply it to
 * the board. Getters read the same entries or ask the driver directly. Each module form converts
 * its module and channel through ChannelOf and then behaves exactly like the channel-only form.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using WelsaRix.Common;

namespace WelsaRix.FaxServer.Agent
{
    /// <summary>
    /// The fax agent's WCF service (IFaxAgent), one instance over the running agent. A channel alone
    /// is the board's channel number; the "ByModule" forms take a module and its channel.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class FaxAgentService : IFaxAgent
    {
        /// <summary>
        /// Every call in this service works on this one agent, which the host supplies when it
        /// creates the single instance.
        /// </summary>
        private readonly FaxAgent _agent;

        public FaxAgentService(FaxAgent agent)
        {
            _agent = agent;
        }

        /// <summary>
        /// A channel number outside the Channels array throws IndexOutOfRangeException, and no
        /// range check is made first.
        /// </summary>
        private ChannelConfig Chan(int module, int channel) { return _agent.Channels[_agent.ChannelOf(module, channel)]; }

        /// <summary>Takes the ports' settings from the database again and hands them to the board.</summary>
        public void ConfigureAllChannels() { _agent.LoadChannels(); }

        /// <summary>
        /// Only the in-memory value changes. It is neither saved by FaxServerCommit nor applied to
        /// the board, and FaxServerUpdate replaces it with the stored value.
        /// </summary>
        public void ConfigureAnswerRings(int channel, int value) { _agent.Channels[channel].AnswerRings = value; }
        public void ConfigureAnswerRings(int module, int channel, int value) { ConfigureAnswerRings(_agent.ChannelOf(module, channel), value); }
        public void ConfigureDialTimeout(int channel, int value) { _agent.Channels[channel].DialTimeout = value; }
        public void ConfigureDialTimeout(int module, int channel, int value) { ConfigureDialTimeout(_agent.ChannelOf(module, channel), value); }
        /// <summary>
        /// The one setter that also calls ApplyChannel, because the enabled flag is part of what
        /// the board receives. Dispatch and OnValidate read the flag on their next check.
        /// </summary>
        public void ConfigureEnableChan(int channel, bool value) { _agent.Channels[channel].Enabled = value; _agent.ApplyChannel(channel); }
        public void ConfigureEnableChan(int module, int channel, bool value) { ConfigureEnableChan(_agent.ChannelOf(module, channel), value); }
        /// <summary>
        /// Both header fields are replaced together, so a null customHeader clears the custom text.
        /// </summary>
        public void ConfigureHeaderStyle(int channel, string value, string customHeader) { _agent.Channels[channel].HeaderStyle = value; _agent.Channels[channel].CustomHeader = customHeader; }
        public void ConfigureHeaderStyle(int module, int channel, string value, string customHeader) { ConfigureHeaderStyle(_agent.ChannelOf(module, channel), value, customHeader); }
        public void ConfigureLocalID(int channel, string value) { _agent.Channels[channel].LocalID = value; }
        public void ConfigureLocalID(int module, int channel, string value) { ConfigureLocalID(_agent.ChannelOf(module, channel), value); }
        /// <summary>
        /// OnValidate reads this flag for the next incoming call, and Dispatch reads SendEnabled
        /// below on its next tick.
        /// </summary>
        public void ConfigureReceiveEnabled(int channel, bool value) { _agent.Channels[channel].ReceiveEnabled = value; }
        public void ConfigureReceiveEnabled(int module, int channel, bool value) { ConfigureReceiveEnabled(_agent.ChannelOf(module, channel), value); }
        /// <summary>
        /// RemoteID is kept only for GetChanRemoteID. Nothing in the agent fills it from a call.
        /// </summary>
        public void ConfigureRemoteID(int channel, string value) { _agent.Channels[channel].RemoteID = value; }
        public void ConfigureRemoteID(int module, int channel, string value) { ConfigureRemoteID(_agent.ChannelOf(module, channel), value); }
        public void ConfigureSendEnabled(int channel, bool value) { _agent.Channels[channel].SendEnabled = value; }
        public void ConfigureSendEnabled(int module, int channel, bool value) { ConfigureSendEnabled(_agent.ChannelOf(module, channel), value); }
        public void ConfigureToneDetectEnabled(int channel, bool value) { _agent.Channels[channel].ToneDetectEnabled = value; }
        public void ConfigureToneDetectEnabled(int module, int channel, bool value) { ConfigureToneDetectEnabled(_agent.ChannelOf(module, channel), value); }
        public void ConfigureToneDetectDigits(int channel, int value) { _agent.Channels[channel].ToneDetectDigits = value; }
        public void ConfigureToneDetectDigits(int module, int channel, int value) { ConfigureToneDetectDigits(_agent.ChannelOf(module, channel), value); }
        public void ConfigureToneWaitTimeout(int channel, int value) { _agent.Channels[channel].ToneWaitTimeout = value; }
        public void ConfigureToneWaitTimeout(int module, int channel, int value) { ConfigureToneWaitTimeout(_agent.ChannelOf(module, channel), value); }
        public void ConfigureDTMFTerminator(int channel, float value) { _agent.Channels[channel].DTMFTerminator = value; }
        public void ConfigureDTMFTerminator(int module, int channel, float value) { ConfigureDTMFTerminator(_agent.ChannelOf(module, channel), value); }
        public void ConfigureDTMFToneType(int channel, string value) { _agent.Channels[channel].DTMFToneType = value; }
        public void ConfigureDTMFToneType(int module, int channel, string value) { ConfigureDTMFToneType(_agent.ChannelOf(module, channel), value); }
        public void ConfigureDTMFToneWav(int channel, string value) { _agent.Channels[channel].DTMFToneWav = value; }
        public void ConfigureDTMFToneWav(int module, int channel, string value) { ConfigureDTMFToneWav(_agent.ChannelOf(module, channel), value); }
        /// <summary>The board hands received faxes as TIFF, the one format this agent keeps.</summary>
        public void ConfigureRecvFormat(int channel, FaxReceiveFormats format) { }
        /// <summary>
        /// Both forms ignore their arguments. RecvFormat stays at its "TIFF" default.
        /// </summary>
        public void ConfigureRecvFormat(int module, int channel, FaxReceiveFormats format) { }

        public string GetDTMFToneType(int module, int channel) { return Chan(module, channel).DTMFToneType; }
        public string GetDTMFToneWav(int module, int channel) { return Chan(module, channel).DTMFToneWav; }
        public string GetRecvFormat(int module, int channel) { return Chan(module, channel).RecvFormat; }
        /// <summary>
        /// A state of -1 (the driver did not report) counts as inactive, just like idle state 0.
        /// </summary>
        public bool GetChanIsActive(int module, int channel) { return _agent.ChannelState(_agent.ChannelOf(module, channel)) > 0; }
        public bool IsChannelEnabled(int module, int channel) { return Chan(module, channel).Enabled; }
        public bool IsChannelSendEnabled(int module, int channel) { return Chan(module, channel).SendEnabled; }
        public bool IsChannelReceiveEnabled(int module, int channel) { return Chan(module, channel).ReceiveEnabled; }
        public string GetChanHeaderType(int module, int channel) { return Chan(module, channel).HeaderStyle; }
        public string GetChanLocalID(int module, int channel) { return Chan(module, channel).LocalID; }
        public string GetChanRemoteID(int module, int channel) { return Chan(module, channel).RemoteID; }

        /// <summary>
        /// The board's state is read first. Only idle state 0 is then split by the in-memory
        /// enabled flag, so a disabled channel still busy with a call shows "Sending" or
        /// "Receiving".
        /// </summary>
        public string GetChanState(int module, int channel)
        {
            switch (_agent.ChannelState(_agent.ChannelOf(module, channel)))
            {
                case 0: return Chan(module, channel).Enabled ? "Idle" : "Disabled";
                case 1: return "Sending";
                case 2: return "Receiving";
                // Any state other than 0 to 2, including the -1 from a failed driver query, reads
                // as "Unknown".
                default: return "Unknown";
            }
        }

        public int GetChanToneDetectDigits(int module, int channel) { return Chan(module, channel).ToneDetectDigits; }
        public bool GetChanToneDetectEnabled(int module, int channel) { return Chan(module, channel).ToneDetectEnabled; }
        /// <summary>
        /// These three figures come from the channel's last completed send, set in OnSent. They
        /// hold their defaults until one finishes.
        /// </summary>
        public int GetChanConnectTime(int module, int channel) { return Chan(module, channel).ConnectTime; }
        public int GetChanCurrentPage(int module, int channel) { return Chan(module, channel).CurrentPage; }
        public int GetChanConnectSpeed(int module, int channel) { return Chan(module, channel).ConnectSpeed; }
        public int GetChanAnswerRing(int module, int channel) { return Chan(module, channel).AnswerRings; }
        public int GetChanDialTimeout(int module, int channel) { return Chan(module, channel).DialTimeout; }
        public int GetChannelToneWaitTimeout(int module, int channel) { return Chan(module, channel).ToneWaitTimeout; }

        /// <summary>The channels of each module.</summary>
        public ArrayList GetChannelCount() { return new ArrayList(Enumerable.Range(0, _agent.Driver.Modules).Select(GetChannelCount).ToArray()); }

        public int GetChannelCount(int module)
        {
            var info = new ModuleInfo();
            // A module whose info the driver cannot return (result other than 1) reports 0
            // channels instead of failing.
            return _agent.Driver.GetModuleInfo(module, ref info) == 1 ? info.Channels : 0;
        }

        /// <summary>The numbers of the board's modules.</summary>
        public ArrayList GetModuleCount() { return new ArrayList(Enumerable.Range(0, _agent.Driver.Modules).ToArray()); }

        public bool GetFSIsStarted() { return _agent.IsStarted; }
        public string GetFSServicePath() { return _agent.Driver.ServicePath ?? string.Empty; }
        /// <summary>
        /// The path of the host application's .NET configuration file, not any setting stored in
        /// the database.
        /// </summary>
        public string GetFSConfigurationPath() { return AppDomain.CurrentDomain.SetupInformation.ConfigurationFile; }
        public string GetFSDriverType() { return _agent.Driver.DriverType.ToString(); }
        public int GetFSActiveChannel() { return _agent.Driver.ActiveChannels; }
        public int GetFSUtilization() { return _agent.Driver.Utilization; }
        /// <summary>
        /// The address the agent was constructed with, as also stored in its database row by
        /// Register.
        /// </summary>
        public string GetFSIPAddress() { return _agent.ServerIP; }

        public string GetFSIPv6Address()
        {
            // The first IPv6 address the host name resolves to. An empty string is returned when
            // it has none.
            var address = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetworkV6);
            return address == null ? string.Empty : address.ToString();
        }

        /// <summary>No product licence key is installed on this agent.</summary>
        public string GetFSPLKCode() { return string.Empty; }

        /// <summary>The portal passes the transmission it cancelled (its "job"); the channel sending it stops.</summary>
        public string CancelFax(int channel) { return _agent.CancelTransmission(channel) ? "OK" : "NOT_SENDING"; }

        /// <summary>
        /// Saves only the enabled, send and receive flags of every channel.
        /// </summary>
        public void FaxServerCommit() { _agent.SaveChannels(); }
        public void FaxServerUpdate() { _agent.LoadChannels(); }
        /// <summary>
        /// Stop and Start keep the agent's own guards: a repeated call does nothing, and Start
        /// throws if the board does not start.
        /// </summary>
        public void StopFaxServer() { _agent.Stop(); }
        public void StartFaxServer() { _agent.Start(); }
    }
}
