// Stand-in for the engine's Debug (UnityEngine): logs to the console; errors are also kept for tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        // Every LogError message, in order (lock it when reading while a worker thread may log).
        public static List<string> errors = new List<string>();

        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            string text = Text(message);
            lock (errors)
            {
                errors.Add(text);
            }
            Console.WriteLine("Error: " + text);
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
