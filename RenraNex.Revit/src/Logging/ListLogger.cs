/*
 * Keeps log entries in memory in the order they are logged. Message, Warning and Error each add
 * one entry with the matching severity.
 */
using System.Collections.Generic;

namespace RenraNex.Revit.Logging
{
    public sealed class ListLogger : ILogger
    {
        private readonly List<LogEntry> _entries = [];

        /// <summary>
        /// Exposes the live list, so entries added later show up through it.
        /// </summary>
        public IReadOnlyList<LogEntry> Entries => _entries;

        public void Log(LogSeverity severity, string message)
            => _entries.Add(new LogEntry(severity, message));

        public void Message(string message) => Log(LogSeverity.Message, message);
        public void Warning(string message) => Log(LogSeverity.Warning, message);
        public void Error(string message) => Log(LogSeverity.Error, message);
    }

    public sealed record LogEntry(LogSeverity Severity, string Message)
    {
        public override string ToString() => $"{Severity}: {Message}";
    }
}
