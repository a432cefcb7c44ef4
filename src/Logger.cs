/*
 * Writes diagnostics to standard error, one line each as level, source and message: Warning("S",
 * "bad") prints "WARNING S: bad", and Debug differs only in its level text.
 */
using System;

namespace GenLib.Utils
{
    public static class Logger
    {
        public static void Debug(string source, string message)
        {
            Write("DEBUG", source, message);
        }

        public static void Warning(string source, string message)
        {
            Write("WARNING", source, message);
        }

        private static void Write(string level, string source, string message)
        {
            Console.Error.WriteLine(string.Format("{0} {1}: {2}", level, source, message));
        }
    }
}
