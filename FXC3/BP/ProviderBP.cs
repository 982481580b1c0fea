using FXC3.BP.IF.Dir;
using FXC3.DL.DC;

namespace FXC3.BP
{
    /// <summary>Creates the layer's managers for a caller.</summary>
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
    }
}
