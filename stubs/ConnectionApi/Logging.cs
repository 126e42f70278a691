// Stand-in for the plug-in logging part of the client library (IPluginLogger, LoggerProvider, ProjectItem).
using System.Diagnostics;

namespace PrideZa.Plugin
{
    public interface IPluginLogger
    {
        void LogTrace(string message);
        void LogDebug(string message);
        void LogInformation(string message);
        void LogWarning(string message);
        void LogError(string message);
    }

    /// <summary>An item of a project's library (material, cross-section, bolt assembly).</summary>
    public class ProjectItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}

namespace PrideZa.PluginLogger
{
    using PrideZa.Plugin;

    /// <summary>Hands out named loggers that write "level name: message" lines to System.Diagnostics.Trace.</summary>
    public static class LoggerProvider
    {
        public static IPluginLogger GetLogger(string name) => new TraceLogger(name);

        private sealed class TraceLogger : IPluginLogger
        {
            private readonly string name;
            public TraceLogger(string name) { this.name = name; }
            private void Write(string level, string message) => Trace.WriteLine($"{level} {name}: {message}");
            public void LogTrace(string message) => Write("trace", message);
            public void LogDebug(string message) => Write("debug", message);
            public void LogInformation(string message) => Write("info", message);
            public void LogWarning(string message) => Write("warning", message);
            public void LogError(string message) => Write("error", message);
        }
    }
}
