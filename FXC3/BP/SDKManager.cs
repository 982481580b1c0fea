using FXC3.BP.IF.Dir;
using FXC3.DL.DC;

namespace FXC3.BP
{
    /// <summary>The business layer for callers without a portal session (see ISDKManager).</summary>
    internal partial class SDKManager : ManagerBase, ISDKManager
    {
        public SDKManager(string ipAddress, DbConnectionString conn) : base(0, ipAddress, conn) { }

        public long AuthenticatedUID { get; private set; }

        private long? _signedInUserID;

        /// <summary>Made for a user the request is not signed in as: every call is refused.</summary>
        internal bool Refused { get; set; }

        /// <summary>Made for no user: it acts for the one AuthenticateUser found, else for the user the
        /// request is signed in as (the services make a manager per call; read once).</summary>
        protected override long ActingUserID
        {
            get
            {
                if (Refused) throw new FXCException(ErrorCodes.SDK_USER_NOT_FOUND, "Authenticate as this user first.");
                return _userID > 0 ? _userID : AuthenticatedUID > 0 ? AuthenticatedUID : (_signedInUserID ?? (_signedInUserID = ProviderBP.SignedInUser(_conn))).Value;
            }
        }

        public long AuthenticateUser(string username, string password)
        {
            var login = new LoginManager(_ipAddress, _conn);
            var user = login.GetLoggedUser(username ?? string.Empty);
            if (user == null) return 0;
            if (!user.IsUserActive) return 1;
            if (!user.IsDomainActive) return 2;
            if (!login.ValidateUser(username, password ?? string.Empty)) return 0;
            return AuthenticatedUID = user.UserID;
        }
    }
}
