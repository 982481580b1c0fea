namespace FXC3.Entity
{
    /// <summary>The command names of the send screens' recipient grid buttons.</summary>
    public enum GridCommandName
    {
        DeleteRecp = 1
    }
}
