// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
// The application: command-line output to standard output, typed input from a TextReader, scripts that
// run commands by English name, and the Initialized / Idle / Closing events the host raises.
using Rhino.Commands;

namespace Rhino
{
    /// <summary>The main window: runs a call on the UI thread (through Eto when an Eto application runs).</summary>
    public class RhinoWindow
    {
        internal RhinoWindow() { }
        public object Invoke(Delegate method) => Invoke(method, null);
        public object Invoke(Delegate method, params object[] args)
        {
            var app = Eto.Forms.Application.Instance;
            if (app != null)
            {
                object result = null;
                app.Invoke(() => result = method.DynamicInvoke(args));
                return result;
            }
            return method.DynamicInvoke(args);
        }
    }

    public static class RhinoApp
    {
        static readonly Queue<string> _scripted = new Queue<string>();
        static bool _initialized;

        /// <summary>Where command prompts read their answers (Rhino's command line); standard input unless the host sets another.</summary>
        public static TextReader CommandLineIn { get; set; } = Console.In;
        /// <summary>Where command-line text goes; standard output unless the host sets another.</summary>
        public static TextWriter CommandLineOut { get; set; } = Console.Out;

        public static RhinoWindow MainApplicationWindow { get; } = new RhinoWindow();

        public static void Write(string message) => CommandLineOut.Write(message);
        public static void WriteLine(string message) => CommandLineOut.WriteLine(message);

        public static event EventHandler Initialized;
        public static event EventHandler Idle;
        public static event EventHandler Closing;

        /// <summary>Raised once by the host when start-up is over.</summary>
        public static void RaiseInitialized()
        {
            if (_initialized) return;
            _initialized = true;
            Initialized?.Invoke(null, EventArgs.Empty);
        }
        /// <summary>Raised by the host when it has nothing to do (between commands).</summary>
        public static void RaiseIdle() => Idle?.Invoke(null, EventArgs.Empty);
        public static void RaiseClosing() => Closing?.Invoke(null, EventArgs.Empty);

        /// <summary>
        /// Runs a macro as Rhino's command line would: the first word names a command (English name, a leading
        /// '_', '-' or '!' is ignored) and the following words answer its prompts in order; words in double quotes stay together.
        /// </summary>
        public static bool RunScript(string script, bool echo)
        {
            var words = Split(script);
            if (words.Count == 0) return false;
            bool any = false;
            while (words.Count > 0)
            {
                var name = words[0]; words.RemoveAt(0);
                var command = Command.FindByName(name);
                if (command == null) { WriteLine($"Unknown command: {name}"); return any; }
                foreach (var w in words) _scripted.Enqueue(w);
                words.Clear();
                if (echo) WriteLine(command.EnglishName);
                var r = command.Run(RhinoDoc.ActiveDoc, name.TrimStart('_', '!', ' ').StartsWith("-") ? Commands.RunMode.Scripted : Commands.RunMode.Interactive);
                any = true;
                // Answers the command did not read start the next command.
                while (_scripted.Count > 0) words.Add(_scripted.Dequeue());
                if (r != Result.Success && r != Result.Nothing) break;
            }
            return any;
        }

        /// <summary>Next answer for a prompt: a scripted word if any, else a line from CommandLineIn (null at its end).</summary>
        internal static string ReadAnswer(string prompt)
        {
            if (_scripted.Count > 0) { var w = _scripted.Dequeue(); CommandLineOut.WriteLine(prompt + ": " + w); return w; }
            CommandLineOut.Write(prompt + ": ");
            CommandLineOut.Flush();
            var line = CommandLineIn?.ReadLine();
            // Typed answers that do not come from a console are echoed so the transcript reads as a session.
            if (line == null || CommandLineIn != Console.In || Console.IsInputRedirected) CommandLineOut.WriteLine(line ?? "");
            return line?.Trim();
        }

        internal static List<string> Split(string script)
        {
            var r = new List<string>();
            if (string.IsNullOrWhiteSpace(script)) return r;
            var sb = new System.Text.StringBuilder(); bool quoted = false;
            foreach (var c in script)
            {
                if (c == '"') { quoted = !quoted; continue; }
                if (char.IsWhiteSpace(c) && !quoted) { if (sb.Length > 0) { r.Add(sb.ToString()); sb.Clear(); } continue; }
                sb.Append(c);
            }
            if (sb.Length > 0) r.Add(sb.ToString());
            return r;
        }
    }
}
