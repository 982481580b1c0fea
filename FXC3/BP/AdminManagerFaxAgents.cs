using FXC3.Entity.Fax;

namespace FXC3.BP
{
    /// <summary>The fax agents' ports (fxtb_FaxChannels) and their settings.</summary>
    internal partial class AdminManager
    {
        public void UpdateChannelConfig(FaxChannel fxCh, bool applyAll)
        {
            if (Execute(@"UPDATE dbo.fxtb_FaxChannels SET xAnswerRings = @rings, xDialTimeOut = @dial, xLocalCSID = @csid, xToneDetectDigits = @digits,
                              xToneWaitTimeOut = @wait, xGreetingType = @gtype, xGreetingWavFile = @wav, xHeaderStyle = @hstyle, xHeaderCustomString = @header
                          WHERE xAgentID = @agent AND (@all OR xChannelID = @id)",
                    P("@id", fxCh.ChannelID), P("@agent", fxCh.AgentID), P("@all", applyAll), P("@rings", fxCh.AnswerRings), P("@dial", fxCh.DialTimeOut),
                    P("@csid", fxCh.LocalCSID ?? string.Empty), P("@digits", fxCh.ToneDetectDigits), P("@wait", fxCh.ToneWaitTimeOut),
                    P("@gtype", fxCh.GreetingType ?? string.Empty), P("@wav", fxCh.GreetingWavFile ?? string.Empty), P("@hstyle", fxCh.HeaderStyle ?? string.Empty),
                    P("@header", fxCh.HeaderCustomString ?? string.Empty)) == 0)
                throw new FXCException(ErrorCodes.ChannelNotFound, "The port does not exist.", false);
        }
    }
}
