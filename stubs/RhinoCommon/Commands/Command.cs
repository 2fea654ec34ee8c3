// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
// Commands register themselves when created (plug-in loading creates one of each) and run by English name;
// each run is one undo record and raises BeginCommand / EndCommand.
using Rhino.PlugIns;

namespace Rhino.Commands
{
    public enum Result { Success = 0, Cancel = 1, Nothing = 2, Failure = 3, UnknownCommand = 4 }
    public enum RunMode { Interactive = 0, Scripted = 1 }


    public class CommandEventArgs : EventArgs
    {
        internal CommandEventArgs(Command command, RhinoDoc doc, Result result) { Command = command; Document = doc; CommandResult = result; }
        Command Command { get; }
        public RhinoDoc Document { get; }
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
        public PlugIn PlugIn { get; private set; }
        protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);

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
            // Idle is raised right after every run here, on the caller's thread; Rhino raises its
            // Idle event later, when its message loop has no work to do.
            RhinoApp.RaiseIdle();
            return result;
        }
        public override string ToString() => EnglishName;
    }
}

namespace Rhino
{
}
