using System;
using log4net;

namespace FXC3.Log
{
    public enum ErrorGroup { NA, Web, Web_Application, Database, Network, Agent }

    public enum ErrorLevel { Critical, Error, Moderate, Warning, Level4, CUSTOM }

    /// <summary>Where an error comes from, as an error code.</summary>
    public enum ErrorCategory { Communication = 4001 }

    /// <summary>Writes errors to the application's log (log4net), tagged with group and level.</summary>
    public static class LoggerManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LoggerManager));

        public static void LogError(Exception ex, ErrorGroup errorGroup, ErrorLevel errorLevel)
        {
            log.Error(string.Format("[{0}][{1}]", errorGroup, errorLevel), ex);
        }
    }
}
