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

        /// <summary>The web services' manager: for the user the request is signed in as (the portal's
        /// sign-in, which the services' AuthenticateUser gives too), else for no one yet.</summary>
        public static ISDKManager CreateSDKMgr(string ipAddress, string connStr)
        {
            var conn = new DbConnectionString(connStr);
            long user = SignedInUser(conn);
            return user > 0 ? new SDKManager(user, ipAddress, conn) : new SDKManager(ipAddress, conn);
        }

        /// <summary>The web services' manager for a user, who must be the one the request is signed in as
        /// (else FXCException INVALID_SESSION_USER), and active (else SDK_USER_NOT_FOUND).</summary>
        public static ISDKManager CreateSDKMgr(long userID, string ipAddress, string connStr)
        {
            var conn = new DbConnectionString(connStr);
            if (userID <= 0 || SignedInUser(conn) != userID)
                throw new FXCException(ErrorCodes.INVALID_SESSION_USER, "Authenticate as this user first.");
            return new SDKManager(userID, ipAddress, conn);
        }

        private static long SignedInUser(DbConnectionString conn)
        {
            var user = System.Web.HttpContext.Current == null ? null : System.Web.HttpContext.Current.User;
            if (user == null || !user.Identity.IsAuthenticated) return 0;
            var logged = new LoginManager(null, conn).GetLoggedUser(user.Identity.Name);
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
