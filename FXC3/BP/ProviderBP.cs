using FXC3.BP.IF.Dir;
using FXC3.BP.IF.Retr;
using FXC3.BP.Retr;
using FXC3.DL.DC;

namespace FXC3.BP
{
    /// <summary>Creates the layer's managers for a caller (on the application's "FXC3" connection).</summary>
    public static class ProviderBP
    {
        public static ILoginManager CreateLoginMgr(string ipAddress, string connStr)
        {
            return new LoginManager(ipAddress, new DbConnectionString(connStr));
        }

        public static ILoginManager CreateLoginMgr(string ipAddress, DbConnectionString connStr)
        {
            return new LoginManager(ipAddress, connStr);
        }

        /// <summary>The web services' manager for the user each call is signed in as (the portal's
        /// sign-in, which the services' AuthenticateUser gives too).</summary>
        public static ISDKManager CreateSDKMgr(string ipAddress, string connStr)
        {
            return new SDKManager(ipAddress, new DbConnectionString(connStr));
        }

        /// <summary>The web services' manager for a user, who must be active (else SDK_USER_NOT_FOUND) and the
        /// one the request is signed in as (else a manager that refuses every call: SDK_INVALID_ADMIN for an
        /// administrator's, SDK_USER_NOT_FOUND for the others).</summary>
        public static ISDKManager CreateSDKMgr(long userID, string ipAddress, string connStr)
        {
            var conn = new DbConnectionString(connStr);
            if (userID <= 0 || SignedInUser(conn) != userID)
                return new SDKManager(ipAddress, conn) { Refused = true };
            return new SDKManager(userID, ipAddress, conn);
        }

        /// <summary>The web services' manager for the user whose name and password are given (none when they are wrong).</summary>
        public static ISDKManager CreateSDKMgr(string userName, string password, string ipAddress, string connStr)
        {
            var conn = new DbConnectionString(connStr);
            long user = new SDKManager(ipAddress, conn).AuthenticateUser(userName, password);
            return user > 2 ? new SDKManager(user, ipAddress, conn) : new SDKManager(ipAddress, conn);
        }

        /// <summary>The user the request is signed in as: the portal's forms sign-in, read from the
        /// request, or, for a WCF service (which Mono runs outside the request's sign-in), from the
        /// cookie its HTTP request carries; 0 for none.</summary>
        internal static long SignedInUser(DbConnectionString conn)
        {
            string name = null;
            var http = System.Web.HttpContext.Current;
            if (http != null && http.User != null && http.User.Identity.IsAuthenticated) name = http.User.Identity.Name;
            object request;
            var wcf = System.ServiceModel.OperationContext.Current;
            if (name == null && wcf != null && wcf.IncomingMessageProperties.TryGetValue(System.ServiceModel.Channels.HttpRequestMessageProperty.Name, out request))
            {
                var cookie = System.Text.RegularExpressions.Regex.Match(((System.ServiceModel.Channels.HttpRequestMessageProperty)request).Headers["Cookie"] ?? string.Empty,
                    System.Text.RegularExpressions.Regex.Escape(System.Web.Security.FormsAuthentication.FormsCookieName) + "=([^;]+)");
                var ticket = cookie.Success ? System.Web.Security.FormsAuthentication.Decrypt(cookie.Groups[1].Value) : null;
                if (ticket != null && !ticket.Expired) name = ticket.Name;
            }
            var logged = name == null ? null : new LoginManager(null, conn).GetLoggedUser(name);
            return logged == null ? 0 : logged.UserID;
        }

        public static IAdminManager CreateAdminManager(long userID, string ipAddress)
        {
            return new AdminManager(userID, ipAddress, null);
        }

        public static IUserManager CreateUserManager(long userID, string ipAddress)
        {
            return new UserManager(userID, ipAddress, null);
        }

        /// <summary>As CreateUserManager(userID, ipAddress), on the given connection string.</summary>
        public static IUserManager CreateUserManager(long userID, string ipAddress, string connStr)
        {
            return new UserManager(userID, ipAddress, new DbConnectionString(connStr));
        }

        public static IObjRetrieval CreateObjRetrieval(long userID)
        {
            return new ObjRetrieval(userID, null);
        }

        /// <summary>As CreateObjRetrieval(userID), on the given connection string (fromConnStr true).</summary>
        public static IObjRetrieval CreateObjRetrieval(long userID, bool fromConnStr, string connStr)
        {
            return new ObjRetrieval(userID, fromConnStr ? new DbConnectionString(connStr) : null);
        }

        public static IGridRetrieval CreateGridRetrieval(long userID)
        {
            return new GridRetrieval(userID, null);
        }

        public static IXmlRetrieval CreateXmlRetrieval(long domainID)
        {
            return new XmlRetrieval(domainID);
        }
    }
}
