// Replaces the NuGet packages "Microsoft.AppCenter", "Microsoft.AppCenter.Crashes" and "Microsoft.AppCenter.Analytics",
// which NuGet does not serve here. The crash/analytics service is not rebuilt: each tracked error or event is
// written as one line to the standard error stream, so failures stay visible.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public enum LogLevel
    {
        Verbose
    }

    public static class AppCenter
    {
        public static LogLevel LogLevel { get; set; } = LogLevel.Verbose;

        internal static string Format(IDictionary<string, string> properties)
        {
            if (properties == null || properties.Count == 0)
                return "";
            return " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            // The last frame is the method that caught the error.
            string where = exception?.StackTrace?.Split('\n').LastOrDefault()?.Trim();
            Console.Error.WriteLine("[error] " + exception?.GetType().Name + ": " + exception?.Message?.Replace('\n', ' ')
                + AppCenter.Format(properties) + (string.IsNullOrEmpty(where) ? "" : " (" + where + ")"));
        }

        // No crash is recorded across runs here: errors only go to the standard error stream.
        public static System.Threading.Tasks.Task<bool> HasCrashedInLastSessionAsync()
        {
            return System.Threading.Tasks.Task.FromResult(false);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Console.Error.WriteLine("[event] " + name + AppCenter.Format(properties));
        }
    }
}
