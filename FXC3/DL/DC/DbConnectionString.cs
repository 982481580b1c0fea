using System.Configuration;

namespace FXC3.DL.DC
{
    /// <summary>
    /// The database connection the layer uses: the "FXC3" connection string of the application's
    /// configuration (web.config), or one given by the caller.
    /// </summary>
    public class DbConnectionString
    {
        public const string ConfigName = "FXC3";

        public DbConnectionString(bool fromConfig)
        {
            if (fromConfig) ConnectionString = ConfigurationManager.ConnectionStrings[ConfigName].ConnectionString;
        }

        public DbConnectionString(string connectionString)
        {
            ConnectionString = string.IsNullOrEmpty(connectionString) ? new DbConnectionString(true).ConnectionString : connectionString;
        }

        public string ConnectionString { get; private set; }
    }
}
