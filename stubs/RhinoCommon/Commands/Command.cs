// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
// Commands register themselves when created (plug-in loading creates one of each) and run by English name;
// each run is one undo record and raises BeginCommand / EndCommand.
using Rhino.PlugIns;

namespace Rhino.Commands
{
    public enum Result { Success = 0, Cancel = 1, Nothing = 2, Failure = 3, UnknownCommand = 4, CancelModelessDialog = 5, ExitRhino = 0x0FFFFFFF }
    public enum RunMode { Interactive = 0, Scripted = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CommandStyleAttribute : Attribute
    {
        public CommandStyleAttribute(Style styles) { Styles = styles; }
        public Style Styles { get; }
    }
    [Flags] public enum Style { None = 0, Hidden = 1, ScriptRunner = 2, Transparent = 4, DoNotRepeat = 8, NotUndoable = 16 }

    public class CommandEventArgs : EventArgs
    {
        internal CommandEventArgs(Command command, RhinoDoc doc, Result result) { Command = command; Document = doc; CommandResult = result; }
        Command Command { get; }
        public RhinoDoc Document { get; }
        public uint DocumentSerialNumber => Document?.RuntimeSerialNumber ?? 0;
        public Guid CommandId => Command.Id;
        public string CommandEnglishName => Command.EnglishName;
        public string CommandLocalName => Command.LocalName;
        public string CommandPluginName => Command.PlugIn?.Name ?? "";
        public Result CommandResult { get; }
    }

    public class CustomUndoEventArgs : EventArgs
    {
        internal CustomUndoEventArgs(RhinoDoc doc, string description, object tag, bool createdByRedo, uint serial) { Document = doc; ActionDescription = description; Tag = tag; CreatedByRedo = createdByRedo; UndoSerialNumber = serial; }
        public RhinoDoc Document { get; }
        public string ActionDescription { get; }
        public object Tag { get; }
        public bool CreatedByRedo { get; }
        public uint UndoSerialNumber { get; }
        public Guid CommandId => Guid.Empty;
    }

    public abstract class Command
    {
        static readonly List<Command> _registered = new List<Command>();
        static int _depth;

        protected Command()
        {
            _registered.RemoveAll(c => c.GetType() == GetType());
            _registered.Add(this);
            PlugIn = PlugIn.Loading;
        }

        public abstract string EnglishName { get; }
        public virtual string LocalName => EnglishName;
        public virtual Guid Id => PlugIn.StableId(GetType());
        public PlugIn PlugIn { get; private set; }
        public Rhino.PersistentSettings Settings => PlugIn?.Settings ?? new Rhino.PersistentSettings();
        protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);

        public static Command[] GetCommandNames() => _registered.ToArray();
        public static string[] GetCommandNames(bool english, bool loaded) => _registered.Select(c => c.EnglishName).ToArray();
        public static bool IsCommand(string name) => FindByName(name) != null;
        public static bool InCommand() => _depth > 0;
        public static bool InScriptRunnerCommand() => false;
        public static Guid LookupCommandId(string name, bool searchForEnglishName) => FindByName(name)?.Id ?? Guid.Empty;
        public static string LookupCommandName(Guid commandId, bool englishName) => _registered.FirstOrDefault(c => c.Id == commandId)?.EnglishName;
        public static Command FindByName(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var n = name.TrimStart('_', '-', '!', ' ');
            return _registered.LastOrDefault(c => string.Equals(c.EnglishName, n, StringComparison.OrdinalIgnoreCase));
        }

        public static event EventHandler<CommandEventArgs> BeginCommand;
        public static event EventHandler<CommandEventArgs> EndCommand;

        /// <summary>Runs the command in the document inside one undo record, raising BeginCommand and EndCommand.</summary>
        internal Result Run(RhinoDoc doc, RunMode mode)
        {
            _depth++;
            var undo = doc.BeginUndoRecord(EnglishName);
            Result result = Result.Failure;
            try
            {
                try { BeginCommand?.Invoke(this, new CommandEventArgs(this, doc, Result.Nothing)); }
                catch (Exception e) { RhinoApp.WriteLine($"BeginCommand handler failed: {e.Message}"); }
                result = RunCommand(doc, mode);
            }
            catch (Exception e)
            {
                RhinoApp.WriteLine($"Command {EnglishName} failed: {e.Message}");
                result = Result.Failure;
            }
            finally
            {
                try { EndCommand?.Invoke(this, new CommandEventArgs(this, doc, result)); }
                catch (Exception e) { RhinoApp.WriteLine($"EndCommand handler failed: {e.Message}"); }
                if (undo != 0) doc.EndUndoRecord(undo);
                _depth--;
            }
            RhinoApp.RaiseIdle();
            return result;
        }
        public override string ToString() => EnglishName;
    }
}

namespace Rhino
{
    /// <summary>A plug-in's or command's saved settings (kept in memory).</summary>
    public class PersistentSettings
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public bool TryGetString(string key, out string value) { value = _values.TryGetValue(key, out var v) ? v as string : null; return value != null; }
        public string GetString(string key, string defaultValue) => TryGetString(key, out var v) ? v : defaultValue;
        public void SetString(string key, string value) => _values[key] = value;
        public bool GetBool(string key, bool defaultValue) => _values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public void SetBool(string key, bool value) => _values[key] = value;
        public int GetInteger(string key, int defaultValue) => _values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public void SetInteger(string key, int value) => _values[key] = value;
        public double GetDouble(string key, double defaultValue) => _values.TryGetValue(key, out var v) && v is double d ? d : defaultValue;
        public void SetDouble(string key, double value) => _values[key] = value;
        public bool ContainsKey(string key) => _values.ContainsKey(key);
    }
}
