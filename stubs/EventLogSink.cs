// Stand-in for Serilog.Sinks.EventLog, which no registry here serves: WriteTo.EventLog(source)
// writes each log event through System.Diagnostics.EventLog (under Mono the entries are files when
// MONO_EVENTLOG_TYPE=local:<folder> is set).
using System.Diagnostics;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Sinks.EventLog;

namespace Serilog.Sinks.EventLog
{
    public class EventLogSink : ILogEventSink
    {
        private readonly string _source;

        public EventLogSink(string source, bool manageEventSource)
        {
            _source = source;
            if (manageEventSource && !System.Diagnostics.EventLog.SourceExists(source))
                System.Diagnostics.EventLog.CreateEventSource(source, "Application");
        }

        public void Emit(LogEvent logEvent)
        {
            var type = logEvent.Level >= LogEventLevel.Error ? EventLogEntryType.Error
                : logEvent.Level == LogEventLevel.Warning ? EventLogEntryType.Warning : EventLogEntryType.Information;
            // Writes only the rendered message, so an attached exception is dropped, unlike the
            // library's default output template, which appends it.
            System.Diagnostics.EventLog.WriteEntry(_source, logEvent.RenderMessage(), type);
        }
    }
}

namespace Serilog
{
    public static class EventLogSinkExtensions
    {
        public static LoggerConfiguration EventLog(this LoggerSinkConfiguration sinkConfiguration, string source, bool manageEventSource = false)
        {
            return sinkConfiguration.Sink(new EventLogSink(source, manageEventSource));
        }
    }
}
