// Stands in for Prism (Prism.Core, namespace Prism.Logging), which no package registry serves:
// the logger the bootstrapper hands its messages to. Written from what the parts need of it.
using System.Diagnostics;
using System.Globalization;

namespace Prism.Logging
{
    public enum Category
    {
        Debug,
        Exception,
        Info,
        Warn
    }

    public enum Priority
    {
        None,
        High,
        Medium,
        Low
    }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }

    /// <summary>Writes each message to the trace listeners.</summary>
    public class TraceLogger : ILoggerFacade
    {
        public void Log(string message, Category category, Priority priority)
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1}): {2}", category, priority, message));
        }
    }
}
