namespace FXC3.BP.IF.Local
{
    /// <summary>The values of the administrator's utility pages' toolbar buttons (forward and assign
    /// as the mailbox's message action dialog has them).</summary>
    public enum SysResource
    {
        OP_MENU_IMPT = 1,
        OP_MENU_RST = 3,
        OP_MENU_FWD = 103,
        OP_MENU_ASG = 111
    }
}
