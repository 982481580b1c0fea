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

        public static ISDKManager CreateSDKMgr(string ipAddress, string connStr)
        {
            return new SDKManager(ipAddress, new DbConnectionString(connStr));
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
