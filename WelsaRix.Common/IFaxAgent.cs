/*
 * WCF contract the portal calls on a fax agent. Through it the portal pushes per-channel settings,
 * reads back channel and fax-server state, cancels a fax, and commits, updates, stops or starts
 * the fax server. Settings are sent one value per call, and each Configure operation comes in two
 * forms: addressed by a channel number alone, or by module plus channel. Read operations take only
 * module plus channel. The void operations are not one-way, so a failure reaches the caller as a
 * fault rather than a return value.
 */
using System.Collections;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace WelsaRix.Common
{
    /// <summary>
    /// The fax agent's service (net.tcp, FaxAgentWCF/EtherFaxWCF): channel configuration, channel and
    /// server state, cancelling a fax and controlling the fax server. A channel alone is numbered across
    /// all modules; the "ByModule" operations take a module and its channel.
    /// </summary>
    [ServiceContract]
    public interface IFaxAgent
    {
        /// <summary>
        /// Carries no values, unlike the per-setting calls below, so whatever it applies must
        /// already be held on the agent's side.
        /// </summary>
        [OperationContract]
        void ConfigureAllChannels();

        /// <summary>
        /// The explicit Name on each overload is needed because a WCF contract cannot expose two
        /// operations with the same name; without it the contract fails to load. On the wire the
        /// overload is called by its ...ByModule name.
        /// </summary>
        [OperationContract]
        void ConfigureAnswerRings(int channel, int value);
        [OperationContract(Name = "ConfigureAnswerRingsByModule")]
        void ConfigureAnswerRings(int module, int channel, int value);

        [OperationContract]
        void ConfigureDialTimeout(int channel, int value);
        [OperationContract(Name = "ConfigureDialTimeoutByModule")]
        void ConfigureDialTimeout(int module, int channel, int value);

        [OperationContract]
        void ConfigureEnableChan(int channel, bool value);
        [OperationContract(Name = "ConfigureEnableChanByModule")]
        void ConfigureEnableChan(int module, int channel, bool value);

        /// <summary>
        /// customHeader is sent together with the style and matches the pair FaxChannel.HeaderStyle
        /// and HeaderCustomString.
        /// </summary>
        [OperationContract]
        void ConfigureHeaderStyle(int channel, string value, string customHeader);
        [OperationContract(Name = "ConfigureHeaderStyleByModule")]
        void ConfigureHeaderStyle(int module, int channel, string value, string customHeader);

        [OperationContract]
        void ConfigureLocalID(int channel, string value);
        [OperationContract(Name = "ConfigureLocalIDByModule")]
        void ConfigureLocalID(int module, int channel, string value);

        [OperationContract]
        void ConfigureReceiveEnabled(int channel, bool value);
        [OperationContract(Name = "ConfigureReceiveEnabledByModule")]
        void ConfigureReceiveEnabled(int module, int channel, bool value);

        [OperationContract]
        void ConfigureRemoteID(int channel, string value);
        [OperationContract(Name = "ConfigureRemoteIDByModule")]
        void ConfigureRemoteID(int module, int channel, string value);

        [OperationContract]
        void ConfigureSendEnabled(int channel, bool value);
        [OperationContract(Name = "ConfigureSendEnabledByModule")]
        void ConfigureSendEnabled(int module, int channel, bool value);

        [OperationContract]
        void ConfigureToneDetectEnabled(int channel, bool value);
        [OperationContract(Name = "ConfigureToneDetectEnabledByModule")]
        void ConfigureToneDetectEnabled(int module, int channel, bool value);

        [OperationContract]
        void ConfigureToneDetectDigits(int channel, int value);
        [OperationContract(Name = "ConfigureToneDetectDigitsByModule")]
        void ConfigureToneDetectDigits(int module, int channel, int value);

        [OperationContract]
        void ConfigureToneWaitTimeout(int channel, int value);
        [OperationContract(Name = "ConfigureToneWaitTimeoutByModule")]
        void ConfigureToneWaitTimeout(int module, int channel, int value);

        [OperationContract]
        void ConfigureDTMFTerminator(int channel, float value);
        [OperationContract(Name = "ConfigureDTMFTerminatorByModule")]
        void ConfigureDTMFTerminator(int module, int channel, float value);

        [OperationContract]
        void ConfigureDTMFToneType(int channel, string value);
        [OperationContract(Name = "ConfigureDTMFToneTypeByModule")]
        void ConfigureDTMFToneType(int module, int channel, string value);

        [OperationContract]
        void ConfigureDTMFToneWav(int channel, string value);
        [OperationContract(Name = "ConfigureDTMFToneWavByModule")]
        void ConfigureDTMFToneWav(int module, int channel, string value);

        /// <summary>
        /// FaxReceiveFormats has no data members, so every instance serializes the same way and
        /// carries no choice of format.
        /// </summary>
        [OperationContract]
        void ConfigureRecvFormat(int channel, FaxReceiveFormats format);
        [OperationContract(Name = "ConfigureRecvFormatByModule")]
        void ConfigureRecvFormat(int module, int channel, FaxReceiveFormats format);

        /// <summary>
        /// None of the read operations is overloaded, so none needs a Name, and none has a
        /// channel-only form.
        /// </summary>
        [OperationContract]
        string GetDTMFToneType(int module, int channel);

        [OperationContract]
        string GetDTMFToneWav(int module, int channel);

        [OperationContract]
        string GetRecvFormat(int module, int channel);

        [OperationContract]
        bool GetChanIsActive(int module, int channel);

        [OperationContract]
        bool IsChannelEnabled(int module, int channel);

        [OperationContract]
        bool IsChannelSendEnabled(int module, int channel);

        [OperationContract]
        bool IsChannelReceiveEnabled(int module, int channel);

        [OperationContract]
        string GetChanHeaderType(int module, int channel);

        [OperationContract]
        string GetChanLocalID(int module, int channel);

        [OperationContract]
        string GetChanRemoteID(int module, int channel);

        [OperationContract]
        string GetChanState(int module, int channel);

        [OperationContract]
        int GetChanToneDetectDigits(int module, int channel);

        [OperationContract]
        bool GetChanToneDetectEnabled(int module, int channel);

        [OperationContract]
        int GetChanConnectTime(int module, int channel);

        [OperationContract]
        int GetChanCurrentPage(int module, int channel);

        [OperationContract]
        int GetChanConnectSpeed(int module, int channel);

        [OperationContract]
        int GetChanAnswerRing(int module, int channel);

        [OperationContract]
        int GetChanDialTimeout(int module, int channel);

        [OperationContract]
        int GetChannelToneWaitTimeout(int module, int channel);

        /// <summary>
        /// Returned as an untyped ArrayList, so callers must cast each element. The module overload
        /// returns a plain int for a single module.
        /// </summary>
        [OperationContract]
        ArrayList GetChannelCount();
        [OperationContract(Name = "GetChannelCountByModule")]
        int GetChannelCount(int module);

        /// <summary>
        /// Also an untyped ArrayList, so the contract does not fix the type of its elements.
        /// </summary>
        [OperationContract]
        ArrayList GetModuleCount();

        [OperationContract]
        bool GetFSIsStarted();

        [OperationContract]
        string GetFSServicePath();

        [OperationContract]
        string GetFSConfigurationPath();

        [OperationContract]
        string GetFSDriverType();

        [OperationContract]
        int GetFSActiveChannel();

        [OperationContract]
        int GetFSUtilization();

        [OperationContract]
        string GetFSIPAddress();

        [OperationContract]
        string GetFSIPv6Address();

        [OperationContract]
        string GetFSPLKCode();

        /// <summary>
        /// Takes the channel alone, numbered across all modules, and has no ByModule form. The
        /// reply is text, not a flag.
        /// </summary>
        [OperationContract]
        string CancelFax(int channel);

        /// <summary>
        /// Takes no arguments and returns nothing, like StopFaxServer and StartFaxServer, so a
        /// problem shows only as a fault.
        /// </summary>
        [OperationContract]
        void FaxServerCommit();

        [OperationContract]
        void FaxServerUpdate();

        [OperationContract]
        void StopFaxServer();

        [OperationContract]
        void StartFaxServer();
    }

    /// <summary>
    /// The format a channel saves received faxes in, as ConfigureRecvFormat sends it; the portal sets no member of it.
    /// </summary>
    [DataContract]
    public class FaxReceiveFormats
    {
    }
}
