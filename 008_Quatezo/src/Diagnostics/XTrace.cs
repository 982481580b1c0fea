/*
 * Writes diagnostic text to a TraceSource named Quatezo that starts at level Off, so nothing is
 * written until configuration raises its switch. The message and format overloads log at Verbose,
 * and only when HasListeners holds. The typed overloads check only the switch for their own event
 * type. The byte-buffer form appends the decoded buffer before reaching the typed form, and every
 * event written is flushed at once.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace Quatezo.Diagnostics
{
    /// <summary>
    /// The library's trace output, written to the trace source "Quatezo". It is off unless the
    /// application turns the source on (for example with switchValue="Verbose" in the
    /// system.diagnostics section of its configuration file).
    /// </summary>
    internal static class XTrace
    {
        static readonly TraceSource source = new TraceSource("Quatezo", SourceLevels.Off);

        /// <summary>True when trace output is switched on and has somewhere to go.</summary>
        public static bool HasListeners()
        {
            // Verbose is the lowest level, so a switch set to, say, Warning makes the simple
            // overloads silent even though the typed ones still write.
            return source.Switch.ShouldTrace(TraceEventType.Verbose) && source.Listeners.Count > 0;
        }

        public static void Write(string message)
        {
            WriteLine(message);
        }

        public static void WriteLine(string message)
        {
            if (HasListeners())
            {
                source.TraceEvent(TraceEventType.Verbose, 0, message);
                source.Flush();
            }
        }

        public static void WriteLine(string format, params object[] arguments)
        {
            if (HasListeners())
            {
                // Formatting only when arguments are given keeps a message with literal braces
                // from throwing FormatException.
                WriteLine(arguments == null || arguments.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, arguments));
            }
        }

        public static void WriteLine(string message, byte[] buffer)
        {
            // A null buffer is passed with count 0, and the typed overload logs it under the
            // category SAML.
            WriteLine(null, "SAML", TraceEventType.Verbose, 0, message, "SAML", buffer, 0, buffer == null ? 0 : buffer.Length);
        }

        public static void WriteLine(Type type, string category, TraceEventType eventType, int id, string message, string name)
        {
            if (source.Switch.ShouldTrace(eventType))
            {
                // Output reads as the category and then the message, for example "SAML: text".
                source.TraceEvent(eventType, id, "{0}: {1}", category, message);
                source.Flush();
            }
        }

        public static void WriteLine(Type type, string category, TraceEventType eventType, int id, string message, string name, byte[] buffer, int offset, int count)
        {
            if (source.Switch.ShouldTrace(eventType))
            {
                var text = new StringBuilder(message);
                if (buffer != null)
                {
                    // Text (signed data) is written as it is; binary data (a signature) as base-64.
                    try
                    {
                        // With throwOnInvalidBytes set to true, invalid UTF-8 raises
                        // DecoderFallbackException, which is an ArgumentException, so the catch
                        // writes base-64 instead.
                        text.Append(new UTF8Encoding(false, true).GetString(buffer, offset, count));
                    }
                    catch (ArgumentException)
                    {
                        text.Append(Convert.ToBase64String(buffer, offset, count));
                    }
                }
                WriteLine(type, category, eventType, id, text.ToString(), name);
            }
        }

        public static void WriteLine(Type type, string category, TraceEventType eventType, string name, int id, string format, object[] arguments)
        {
            if (source.Switch.ShouldTrace(eventType))
            {
                WriteLine(type, category, eventType, id, arguments == null || arguments.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, arguments), name);
            }
        }
    }
}
