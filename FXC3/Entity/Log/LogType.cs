using System.ComponentModel;

namespace FXC3.Entity.Log
{
    /// <summary>An action written to the action log: its group (Category) and title (Description),
    /// as the audit page names them.</summary>
    public enum LogType
    {
        [Category("MESSAGE"), Description("READ")] MessageViewer_QueryMsgDetail = 1,
        [Category("USER"), Description("LOGIN")] User_Login = 2,
        [Category("MESSAGE"), Description("SEND")] Message_Send = 3,
        [Category("MESSAGE"), Description("CANCEL")] Message_Cancel = 4,
        [Category("MESSAGE"), Description("PAUSE")] Message_Pause = 5,
        [Category("MESSAGE"), Description("RESUME")] Message_Resume = 6,
        [Category("MESSAGE"), Description("RESEND")] Message_Resend = 7,
        [Category("MESSAGE"), Description("DELETE")] Message_Delete = 8,
        [Category("MESSAGE"), Description("PRINT")] Message_Print = 9,
        [Category("MESSAGE"), Description("SAVE")] Message_Save = 10,
        [Category("MESSAGE"), Description("ASSIGN")] Message_Assign = 11,
        [Category("USER"), Description("IMPORT")] User_Import = 12,
        [Category("CONTACT"), Description("IMPORT")] Contact_Import = 13,
        [Category("MESSAGE"), Description("PURGE")] Message_Purge = 14
    }

    /// <summary>Which entry GetActionLog reads: the given one, or the one after or before it.</summary>
    public enum LogPosition
    {
        Current = 0,
        Next = 1,
        Previous = 2
    }

    /// <summary>An entry of the action log (dates UTC).</summary>
    public class ActionLog
    {
        public long LogID { get; set; }
        public string Group { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string SourceContent { get; set; }
        public long SourceID { get; set; }
        public string PriUser { get; set; }
        public string SecUser { get; set; }
        public System.DateTime ActionDate { get; set; }
        public string ActionIPAddr { get; set; }
        public bool IsError { get; set; }
        public string Description { get; set; }
        public string ExtraComment { get; set; }
    }
}
