/*
 * Declares the delegate shapes through which the native fax driver libraries report log lines,
 * finished sends, received faxes and route checks.
 */
using System;

namespace WelsaRix.FaxServer
{
    // native driver callback delegates
    public delegate void LogCallback(string LogLevel, string LogMessage);

    public delegate void ReceiveCallback(int channel, FaxReceive faxReceive);

    public delegate void SendCallback(int channel, IntPtr faxJobPtr);

    public delegate string ValidateCallback(int channel, string route, string callerId);
}
