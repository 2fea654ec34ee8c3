// Does Rhino's part and no more, on the Rhino stand-in: loads RenraNex.Rhino (.rhp), raises Initialized (the
// plug-in then opens its panel in an Eto.Platform.Gtk window), reads typed commands and their answers from
// standard input as Rhino's command line does, runs them in the document and prints the command line's output.
// Rhino's own commands here: Save, Open, Exit. Usage: xvfb-run -a mono RhinoHost.exe [RenraNex.Rhino.rhp]
using Rhino;
using Rhino.Commands;
using Rhino.PlugIns;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        var rhp = Path.GetFullPath(args.Length > 0 ? args[0]
            : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "RenraNex.Rhino", "bin", "Debug", "RenraNex.Rhino.rhp"));
        // As Rhino does, assemblies a plug-in asks for by name are looked up in the plug-in's folder.
        AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
        {
            var file = Path.Combine(Path.GetDirectoryName(rhp), new System.Reflection.AssemblyName(e.Name).Name + ".dll");
            return File.Exists(file) ? System.Reflection.Assembly.LoadFrom(file) : null;
        };
        var app = new Eto.Forms.Application(Eto.Platforms.Gtk);
        int exitCode = 0;
        new SaveCommand(); new OpenCommand(); new ExitCommand();
        app.Initialized += (s, e) =>
        {
            if (PlugIn.LoadPlugIn(rhp, out var id) == LoadPlugInResult.ErrorUnknown)
            {
                RhinoApp.WriteLine($"Could not load {rhp}");
                exitCode = 1;
                app.Quit();
                return;
            }
            RhinoApp.WriteLine($"Loaded {Path.GetFileName(rhp)} ({id})");
            // Start-up plug-ins are loaded before Rhino makes its first document.
            RhinoDoc.Create(null);
            RhinoApp.RaiseInitialized();
            new Thread(() => CommandLine(app)) { IsBackground = true }.Start();
        };
        app.Run();
        return exitCode;
    }

    // The command line: one typed command a line; the command reads its further answers from the same input.
    static void CommandLine(Eto.Forms.Application app)
    {
        while (!ExitCommand.Requested)
        {
            app.Invoke(() => { RhinoApp.RaiseIdle(); RhinoApp.Write("Command: "); RhinoApp.CommandLineOut.Flush(); });
            var line = RhinoApp.CommandLineIn.ReadLine();
            if (line == null) break;
            if (line.Trim().Length > 0) app.Invoke(() => RhinoApp.RunScript(line, true));
        }
        app.Invoke(() => { RhinoApp.RaiseClosing(); app.Quit(); });
    }
}

/// <summary>Rhino's Save: writes the active document (with the plug-ins' document data) to the file named at the prompt.</summary>
class SaveCommand : Command
{
    public override string EnglishName => "Save";
    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
        string path = doc.Path ?? "Untitled.3dm";
        var r = Rhino.Input.RhinoGet.GetString("File name to save", true, ref path);
        if (r != Result.Success && r != Result.Nothing) return r;
        if (!doc.SaveAs(Path.GetFullPath(path))) return Result.Failure;
        RhinoApp.WriteLine($"Saved {path}");
        return Result.Success;
    }
}

/// <summary>Rhino's Open: opens the file named at the prompt as the active document (plug-ins read their document data).</summary>
class OpenCommand : Command
{
    public override string EnglishName => "Open";
    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
        string path = "";
        var r = Rhino.Input.RhinoGet.GetString("File name to open", false, ref path);
        if (r != Result.Success) return r;
        var opened = RhinoDoc.Open(Path.GetFullPath(path), out _);
        if (opened == null) { RhinoApp.WriteLine($"Could not open {path}"); return Result.Failure; }
        RhinoApp.WriteLine($"Opened {path}: {opened.Objects.Count} objects");
        return Result.Success;
    }
}

class ExitCommand : Command
{
    public static volatile bool Requested;
    public override string EnglishName => "Exit";
    protected override Result RunCommand(RhinoDoc doc, RunMode mode) { Requested = true; return Result.Success; }
}
