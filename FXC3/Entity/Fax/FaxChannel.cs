/*
 * One channel of a fax agent, as the portal stores it. Its enable flags and its answer-ring,
 * dial-timeout, CSID, tone-detect and header fields match the IFaxAgent Configure calls that push
 * them to the agent, one value per call.
 */
namespace FXC3.Entity.Fax
{
    /// <summary>A port (channel) of a fax agent (fxtb_FaxChannels) and the settings the portal pushes to the agent.</summary>
    public class FaxChannel
    {
        public int ChannelID { get; set; }
        public int AgentID { get; set; }
        public int PortNo { get; set; }
        /// <summary>
        /// ModuleNo is text, while the ByModule operations take an int module, so it must be
        /// converted before such a call.
        /// </summary>
        public string ModuleNo { get; set; }
        public bool Enabled { get; set; }
        public bool SendEnabled { get; set; }
        public bool ReceiveEnabled { get; set; }
        public int AnswerRings { get; set; }
        public int DialTimeOut { get; set; }
        public string LocalCSID { get; set; }
        public bool ToneDetectEnabled { get; set; }
        public int ToneDetectDigits { get; set; }
        public int ToneWaitTimeOut { get; set; }
        public string GreetingType { get; set; }
        public string GreetingWavFile { get; set; }
        public string HeaderStyle { get; set; }
        public string HeaderCustomString { get; set; }
    }
}
