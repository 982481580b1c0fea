using FXC3.Entity.Dir;

namespace FXC3.BP.IF.Dir
{
    public interface ILoginManager
    {
        /// <summary>The user's profile, or null when no user has that name.</summary>
        LoggedUser GetLoggedUser(string userName);

        /// <summary>True when the name and password match an active user of an active domain;
        /// the user's last sign-in date is then recorded.</summary>
        bool ValidateUser(string userName, string password);
    }
}
