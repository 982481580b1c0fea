using System;

namespace FXC3
{
    /// <summary>
    /// An error of the business layer. ErrorCodeRef is the key of its text in the portal's
    /// ActionError (IsActionError) or GeneralError resources; Description is the text used when
    /// no such entry exists.
    /// </summary>
    public class FXCException : Exception
    {
        public FXCException(int errorCode, string message) : this(errorCode, message, false) { }

        public FXCException(int errorCode, string message, bool isActionError) : base(message)
        {
            ErrorCode = errorCode;
            IsActionError = isActionError;
        }

        public FXCException(int errorCode, string message, Exception inner) : base(message, inner)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; private set; }
        public bool IsActionError { get; private set; }
        public string Description { get { return Message; } }
        public string ErrorCodeRef { get { return "E" + ErrorCode; } }
    }

    /// <summary>Error codes the layer raises.</summary>
    public static class ErrorCodes
    {
        public const int DatabaseError = 1001;
        public const int InvalidLogin = 2001;
        public const int UserInactive = 2002;
        public const int DomainInactive = 2003;
    }
}
