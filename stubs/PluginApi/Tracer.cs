// Stand-in for the device host's log: every message goes to standard error.
namespace Zalbevan
{
    using System;

    public static class Tracer
    {
        public static void Trace(string message) => Console.Error.WriteLine("trace: " + message);

        public static void Warning(string message) => Console.Error.WriteLine("warning: " + message);

        public static void Error(string message) => Console.Error.WriteLine("error: " + message);

        public static void Error(Exception exception, string message) => Error(message + " " + exception.Message);
    }
}
