// Stands in for UnityEngine.Debug: log lines go to standard output and to the log callbacks.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        public static void LogException(Exception exception)
        {
            Emit(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Plain Log calls pass an empty stack trace to the log callbacks, where Unity by
            // default passes a script stack trace for these too.
            string stackTrace = type == LogType.Log ? "" : new System.Diagnostics.StackTrace(2, false).ToString();
            Emit(type, text, stackTrace);
        }

        static void Emit(LogType type, string text, string stackTrace)
        {
            switch (type)
            {
                case LogType.Warning:
                    Console.WriteLine("Warning: " + text);
                    break;
                case LogType.Error:
                case LogType.Assert:
                    Console.WriteLine("Error: " + text);
                    break;
                case LogType.Exception:
                    Console.WriteLine("Exception: " + text + Environment.NewLine + stackTrace);
                    break;
                default:
                    Console.WriteLine(text);
                    break;
            }
            Application.CallLogCallbacks(text, stackTrace, type);
        }
    }
}
