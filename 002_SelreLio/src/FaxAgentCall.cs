/*
 * Client for a remote fax service over WCF net.tcp. The constructor builds the endpoint URI from a
 * host, a port and a flag choosing between the FaxAgentWCF and EtherFaxWCF paths, then creates one
 * channel typed to IFaxAgent. Every other member forwards to that channel with its arguments
 * unchanged. The channel opens on its first call rather than at construction, so connection errors
 * surface from the first forwarded method, and the object should be disposed to close it.
 */
using System;
using System.Web;
using FXC3;
using WelsaRix.Common;
using System.ServiceModel;
using System.Collections;

namespace SelreLio
{
  public class FaxAgentCall : IDisposable
  {
    #region Fields
    private const string uFA = "net.tcp://{0}:{1}/WelsaRix/Services/FaxAgentWCF/";
    private const string uEF = "net.tcp://{0}:{1}/WelsaRix/Services/EtherFaxWCF/";
    private Uri uri = null;
    private string tcpHost = string.Empty;
    private string tcpPort = string.Empty;
    /// <summary>
    /// _channel and clientChannel point to the same proxy object, one typed for service calls and
    /// one for channel lifetime.
    /// </summary>
    private IFaxAgent _channel;
    private IClientChannel clientChannel;
    private bool isDR = false;
    #endregion Fields

    #region Functions

    /// <summary>
    /// dR true selects the EtherFaxWCF path and false the FaxAgentWCF path. Both are driven through
    /// the IFaxAgent contract, so the service at either path must expose its operations.
    /// </summary>
    public FaxAgentCall(string tcp, string port, bool dR)
    {
      if (dR)
      {
        this.uri = new Uri(string.Format(uEF, tcp, port));
      }
      else
      {
        this.uri = new Uri(string.Format(uFA, tcp, port));
      }
      // The URI passes through Uri before becoming a string, so a malformed host or port throws
      // UriFormatException here rather than at the first call.
      this.clientChannel = GetClientChannel<IFaxAgent>(this.uri.ToString());
      this._channel = this.clientChannel as IFaxAgent;
    }

    #endregion Functions

    #region Properties
    /// <summary>
    /// Exposes the raw proxy for operations not wrapped below; calls made through it share the same
    /// connection and fault state.
    /// </summary>
    public IFaxAgent FAChannel
    {
      get { return this._channel; }
    }

    public string HostTCP
    {
      set { this.tcpHost = value; }
    }

    public string HostPort
    {
      set { this.tcpPort = value; }
    }
    public bool isDRRF
    {
      set { this.isDR = value; }
    }
    #endregion Properties

    #region Communication
    /// <summary>
    /// The result implements both IClientChannel and T, which is why the constructor can cast it to
    /// IFaxAgent.
    /// </summary>
    private static IClientChannel GetClientChannel<T>(string serviceUri)
    {
      return (IClientChannel)CreateChannelFactory<T>(serviceUri).CreateChannel();
    }

    /// <summary>
    /// A new factory is built for each channel with SecurityMode.None, so the service endpoint must
    /// use a net.tcp binding with matching security settings, or the channel fails when it opens.
    /// </summary>
    private static ChannelFactory<T> CreateChannelFactory<T>(string url)
    {
      var binding = new NetTcpBinding(SecurityMode.None);
      return new ChannelFactory<T>(binding, new EndpointAddress(url));
    }
    #endregion

    /// <summary>
    /// Reports whether the remote service says its fax server is started. An unreachable or
    /// refusing service throws rather than returning false.
    /// </summary>
    public bool Test()
    {
      return this._channel.GetFSIsStarted();
    }

    /// <summary>
    /// Tries a graceful Close first. If Close fails with a communication error, a timeout or any
    /// other exception, Abort tears the channel down at once, so Dispose never passes a Close
    /// failure to its caller.
    /// </summary>
    public void Dispose()
    {
      try
      {
        ((ICommunicationObject)this._channel).Close();
        this.clientChannel.Close();
      }
      catch (CommunicationException c)
      {
        ((ICommunicationObject)this._channel).Abort();
        this.clientChannel.Abort();
        FXC3.FXCException ex = new FXC3.FXCException(143, c.Message, c);
      }
      catch (TimeoutException te)
      {
        ((ICommunicationObject)this._channel).Abort();
        this.clientChannel.Abort();
        FXC3.FXCException ex = new FXC3.FXCException(144, te.Message, te);
      }
      catch (Exception e)
      {
        ((ICommunicationObject)this._channel).Abort();
        this.clientChannel.Abort();
        FXC3.FXCException ex = new FXC3.FXCException(145, e.Message, e);
      }
    }

    #region IFaxAgent Members

    /// <summary>
    /// From here on, each method is a one-line pass-through to the same-named service operation. A
    /// call that faults the session leaves the channel unusable, so later calls throw until a new
    /// FaxAgentCall is made.
    /// </summary>
    public void ConfigureAllChannels()
    {
      this._channel.ConfigureAllChannels();
    }

    /// <summary>
    /// Overloads taking a module and a channel address a channel within that module. The matching
    /// overloads further down, which have no module, call the service's module-less form of the
    /// same operation.
    /// </summary>
    public void ConfigureAnswerRings(int module, int channel, int value)
    {
      this._channel.ConfigureAnswerRings(module, channel, value);
    }

    public void ConfigureDialTimeout(int module, int channel, int value)
    {
      this._channel.ConfigureDialTimeout(module, channel, value);
    }

    public void ConfigureEnableChan(int module, int channel, bool value)
    {
      this._channel.ConfigureEnableChan(module, channel, value);
    }

    public void ConfigureHeaderStyle(int module, int channel, string value, string customHeader)
    {
      this._channel.ConfigureHeaderStyle(module, channel, value, customHeader);
    }

    public void ConfigureLocalID(int module, int channel, string value)
    {
      this._channel.ConfigureLocalID(module, channel, value);
    }

    public void ConfigureReceiveEnabled(int module, int channel, bool value)
    {
      this._channel.ConfigureReceiveEnabled(module, channel, value);
    }

    public void ConfigureRemoteID(int module, int channel, string value)
    {
      this._channel.ConfigureRemoteID(module, channel, value);
    }

    public void ConfigureSendEnabled(int module, int channel, bool value)
    {
      this._channel.ConfigureSendEnabled(module, channel, value);
    }

    public void ConfigureToneDetectEnabled(int module, int channel, bool value)
    {
      this._channel.ConfigureToneDetectEnabled(module, channel, value);
    }

    public void ConfigureToneDetectDigits(int module, int channel, int value)
    {
      this._channel.ConfigureToneDetectDigits(module, channel, value);
    }

    public void ConfigureToneWaitTimeout(int module, int channel, int value)
    {
      this._channel.ConfigureToneWaitTimeout(module, channel, value);
    }

    /// <summary>
    /// These module-less overloads pass only the channel number; the service receives no module
    /// argument.
    /// </summary>
    public void ConfigureAnswerRings(int channel, int value)
    {
      this._channel.ConfigureAnswerRings(channel, value);
    }

    public void ConfigureDialTimeout(int channel, int value)
    {
      this._channel.ConfigureDialTimeout(channel, value);
    }

    public void ConfigureEnableChan(int channel, bool value)
    {
      this._channel.ConfigureEnableChan(channel, value);
    }

    public void ConfigureHeaderStyle(int channel, string value, string customHeader)
    {
      this._channel.ConfigureHeaderStyle(channel, value, customHeader);
    }

    public void ConfigureLocalID(int channel, string value)
    {
      this._channel.ConfigureLocalID(channel, value);
    }

    public void ConfigureReceiveEnabled(int channel, bool value)
    {
      this._channel.ConfigureReceiveEnabled(channel, value);
    }

    public void ConfigureRemoteID(int channel, string value)
    {
      this._channel.ConfigureRemoteID(channel, value);
    }

    public void ConfigureSendEnabled(int channel, bool value)
    {
      this._channel.ConfigureSendEnabled(channel, value);
    }

    public void ConfigureToneDetectEnabled(int channel, bool value)
    {
      this._channel.ConfigureToneDetectEnabled(channel, value);
    }

    public void ConfigureToneDetectDigits(int channel, int value)
    {
      this._channel.ConfigureToneDetectDigits(channel, value);
    }

    public void ConfigureToneWaitTimeout(int channel, int value)
    {
      this._channel.ConfigureToneWaitTimeout(channel, value);
    }

    /// <summary>
    /// The DTMF terminator is passed on as a float, unlike the int and bool settings around it.
    /// </summary>
    public void ConfigureDTMFTerminator(int channel, float value)
    {
      this._channel.ConfigureDTMFTerminator(channel, value);
    }

    public void ConfigureDTMFTerminator(int module, int channel, float value)
    {
      this._channel.ConfigureDTMFTerminator(module, channel, value);
    }

    public void ConfigureDTMFToneType(int channel, string value)
    {
      this._channel.ConfigureDTMFToneType(channel, value);
    }

    public void ConfigureDTMFToneType(int module, int channel, string value)
    {
      this._channel.ConfigureDTMFToneType(module, channel, value);
    }

    public void ConfigureDTMFToneWav(int channel, string value)
    {
      this._channel.ConfigureDTMFToneWav(channel, value);
    }

    public void ConfigureDTMFToneWav(int module, int channel, string value)
    {
      this._channel.ConfigureDTMFToneWav(module, channel, value);
    }

    /// <summary>
    /// Getters return whatever the service sends back for the given module and channel. Nothing is
    /// checked or cached here, so each read is a fresh remote call.
    /// </summary>
    public string GetDTMFToneType(int module, int channel)
    {
      return this._channel.GetDTMFToneType(module, channel);
    }

    public string GetDTMFToneWav(int module, int channel)
    {
      return this._channel.GetDTMFToneWav(module, channel);
    }

    /// <summary>
    /// The receive format is set through the FaxReceiveFormats enum, but GetRecvFormat below
    /// returns it as a string.
    /// </summary>
    public void ConfigureRecvFormat(int channel, FaxReceiveFormats format)
    {
      this._channel.ConfigureRecvFormat(channel, format);
    }

    public void ConfigureRecvFormat(int module, int channel, FaxReceiveFormats format)
    {
      this._channel.ConfigureRecvFormat(module, channel, format);
    }

    public string GetRecvFormat(int module, int channel)
    {
      return this._channel.GetRecvFormat(module, channel);
    }

    public bool GetChanIsActive(int module, int channel)
    {
      return this._channel.GetChanIsActive(module, channel);
    }

    /// <summary>
    /// Makes the same remote call as Test.
    /// </summary>
    public bool GetFSIsStarted()
    {
      return this._channel.GetFSIsStarted();
    }

    public bool IsChannelEnabled(int module, int channel)
    {
      return this._channel.IsChannelEnabled(module, channel);
    }

    public bool IsChannelSendEnabled(int module, int channel)
    {
      return this._channel.IsChannelSendEnabled(module, channel);
    }

    public bool IsChannelReceiveEnabled(int module, int channel)
    {
      return this._channel.IsChannelReceiveEnabled(module, channel);
    }

    public string GetFSServicePath()
    {
      return this._channel.GetFSServicePath();
    }

    public string GetChanHeaderType(int module, int channel)
    {
      return this._channel.GetChanHeaderType(module, channel);
    }

    public string GetChanLocalID(int module, int channel)
    {
      return this._channel.GetChanLocalID(module, channel);
    }

    public string GetChanRemoteID(int module, int channel)
    {
      return this._channel.GetChanRemoteID(module, channel);
    }

    public string GetFSConfigurationPath()
    {
      return this._channel.GetFSConfigurationPath();
    }

    public string GetFSDriverType()
    {
      return this._channel.GetFSDriverType();
    }

    public string GetChanState(int module, int channel)
    {
      return this._channel.GetChanState(module, channel);
    }

    public int GetFSActiveChannel()
    {
      return this._channel.GetFSActiveChannel();
    }

    public int GetFSUtilization()
    {
      return _channel.GetFSUtilization();
    }

    public int GetChanToneDetectDigits(int module, int channel)
    {
      return this._channel.GetChanToneDetectDigits(module, channel);
    }

    public bool GetChanToneDetectEnabled(int module, int channel)
    {
      return this._channel.GetChanToneDetectEnabled(module, channel);
    }

    public int GetChanConnectTime(int module, int channel)
    {
      return this._channel.GetChanConnectTime(module, channel);
    }

    public int GetChanCurrentPage(int module, int channel)
    {
      return this._channel.GetChanCurrentPage(module, channel);
    }

    public int GetChanConnectSpeed(int module, int channel)
    {
      return this._channel.GetChanConnectSpeed(module, channel);
    }

    public int GetChanAnswerRing(int module, int channel)
    {
      return this._channel.GetChanAnswerRing(module, channel);
    }

    public int GetChanDialTimeout(int module, int channel)
    {
      return this._channel.GetChanDialTimeout(module, channel);
    }

    public int GetChannelToneWaitTimeout(int module, int channel)
    {
      return this._channel.GetChannelToneWaitTimeout(module, channel);
    }

    /// <summary>
    /// With a module argument this returns one count. The overload without arguments returns an
    /// ArrayList straight from the service, and the service defines its contents.
    /// </summary>
    public int GetChannelCount(int module)
    {
      return this._channel.GetChannelCount(module);
    }

    public System.Collections.ArrayList GetChannelCount()
    {
      return this._channel.GetChannelCount();
    }

    public System.Collections.ArrayList GetModuleCount()
    {
      return this._channel.GetModuleCount();
    }

    public string GetFSIPAddress()
    {
      return this._channel.GetFSIPAddress();
    }

    public string GetFSIPv6Address()
    {
      return this._channel.GetFSIPv6Address();
    }

    public string GetFSPLKCode()
    {
      return this._channel.GetFSPLKCode();
    }

    #region Faxing
    /// <summary>
    /// Cancels by channel number alone and returns the service's string reply unchanged.
    /// </summary>
    public string CancelFax(int channel)
    {
      return this._channel.CancelFax(channel);
    }

    #endregion Faxing

    #region Fax Server Handling

    /// <summary>
    /// Commit, update, stop and start of the fax server are forwarded as they are; this class
    /// enforces no order among them.
    /// </summary>
    public void FaxServerCommit()
    {
      this._channel.FaxServerCommit();
    }

    public void FaxServerUpdate()
    {
      this._channel.FaxServerUpdate();
    }

    public void StopFaxServer()
    {
      this._channel.StopFaxServer();
    }

    public void StartFaxServer()
    {
      this._channel.StartFaxServer();
    }
    #endregion

    #endregion
  }
}
