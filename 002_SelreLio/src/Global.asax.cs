using System;
using System.Configuration;
using FXC3.DL.DC;

namespace SelreLio
{
    /// <summary>
    /// The portal application: its database connection (the "FXC3" connection string of
    /// web.config) and the result codes its web services return.
    /// </summary>
    public class Global : System.Web.HttpApplication
    {
        public static string connStr = ConfigurationManager.ConnectionStrings[DbConnectionString.ConfigName].ConnectionString;

        public const string OK = "OK";
        public const string INTERNAL_ERROR = "INTERNAL_ERROR";
        public const string INVALID_USER = "INVALID_USER";
        public const string INVALID_DELEGATOR = "INVALID_DELEGATOR";
        public const string INVALID_MESSAGE_ID = "INVALID_MESSAGE_ID";
        public const string INVALID_DELIVERY_ID = "INVALID_DELIVERY_ID";
        public const string MESSAGE_NOT_FOUND = "MESSAGE_NOT_FOUND";
        public const string MESSAGE_IN_PROCESS = "MESSAGE_IN_PROCESS";
        public const string NOT_MESSAGE_OWNER = "NOT_MESSAGE_OWNER";
        public const string FOLDER_NOT_FOUND = "FOLDER_NOT_FOUND";
        public const string CONTACT_NOT_FOUND = "CONTACT_NOT_FOUND";
        public const string CANCEL_NOT_ALLOW = "CANCEL_NOT_ALLOW";
        public const string ASSIGN_NOT_ALLOW = "ASSIGN_NOT_ALLOW";

        /// <summary>Runs the domains' scheduled purges (their auto-purge profiles) every minute.</summary>
        private static System.Threading.Timer purgeTimer;

        /// <summary>Text (the pages) goes out as UTF-8, web.config's globalization, and says so: Mono's
        /// header names no charset that the response has not been given.</summary>
        protected void Application_PreSendRequestHeaders(object sender, EventArgs e)
        {
            if ((Response.ContentType ?? string.Empty).StartsWith("text/")) Response.Charset = Response.ContentEncoding.WebName;
        }

        protected void Application_Start(object sender, EventArgs e)
        {
            log4net.Config.XmlConfigurator.Configure();
            purgeTimer = new System.Threading.Timer(_ =>
            {
                try { FXC3.BP.PurgeScheduler.RunDue(DateTime.UtcNow); }
                catch (Exception ex) { log4net.LogManager.GetLogger(typeof(Global)).Error("Scheduled purge", ex); }
            }, null, 60000, 60000);
        }
    }
}
