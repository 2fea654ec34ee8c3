namespace RenraNex.Revit.Logging
{
    /// <summary>How serious a logged message is.</summary>
    public enum LogSeverity
    {
        Message,
        Warning,
        Error
    }

    /// <summary>Receives messages emitted during an operation.</summary>
    public interface ILogger
    {
        void Log(LogSeverity severity, string message);
        void Message(string message);
        void Warning(string message);
        void Error(string message);
    }
}
