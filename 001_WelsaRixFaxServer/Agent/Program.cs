/*
 * Builds a fax agent from App.config settings and starts it, then serves it over WCF net.tcp at
 * the configured IP and port, keeping the process alive by blocking the main thread.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading;
using FXC3.DL.DC;
using log4net;
using WelsaRix.Common;
using WelsaRix.FaxServer.Drivers;

namespace WelsaRix.FaxServer.Agent
{
    /// <summary>Starts the fax agent with its settings (App.config) and serves IFaxAgent on
    /// net.tcp://ServerIP:Port/WelsaRix/Services/FaxAgentWCF/ until the process is stopped.</summary>
    public static class Program
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(Program));

        public static int Main(string[] args)
        {
            log4net.Config.BasicConfigurator.Configure();
            var settings = ConfigurationManager.AppSettings;
            // Any Driver value other than exactly "Brooktrout", including a missing key, selects
            // EiconDriver.
            IFaxDriver driver = settings["Driver"] == "Brooktrout" ? (IFaxDriver)new BrooktroutDriver() : new EiconDriver();
            // int.Parse throws if Port is missing or not a number, so startup stops before
            // anything is hosted.
            var agent = new FaxAgent(driver, new DbConnectionString(true), settings["ServerName"], settings["ServerIP"], int.Parse(settings["Port"]), settings["SpoolPath"]);
            agent.Start();
            var host = new ServiceHost(new FaxAgentService(agent), new Uri(string.Format("net.tcp://{0}:{1}/WelsaRix/Services/FaxAgentWCF/", settings["ServerIP"], settings["Port"])));
            // The empty address puts the endpoint at the base address itself.
            host.AddServiceEndpoint(typeof(IFaxAgent), new NetTcpBinding(SecurityMode.None), string.Empty);
            host.Open();
            _log.InfoFormat("Serving {0}", host.BaseAddresses[0]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
