// The Rhino stand-in session the tests share, as examples/RhinoHost runs it: an Eto (Gtk) UI thread, the
// RenraNex.Rhino plug-in loaded, a new document. Commands run by name through the stand-in's dispatch, with
// typed answers; design commands run inside a Rhino command as the gated commands hand them on.
using System.Reflection;
using RenraNex.Commands;
using RenraNex.Rhino;
using Rhino;
using Rhino.Commands;
using Rhino.PlugIns;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenraNex.Rhino.Tests
{
    internal static class RhinoSession
    {
        static Result _last;

        static RhinoSession()
        {
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                var app = new Eto.Forms.Application(Eto.Platforms.Gtk);
                app.Initialized += (s, e) => ready.Set();
                app.Run();
            }) { IsBackground = true, Name = "Eto UI" };
            thread.Start();
            if (!ready.Wait(TimeSpan.FromSeconds(30))) throw new InvalidOperationException("The Eto application did not start (is there a display?).");
            Ui(() =>
            {
                Command.EndCommand += (s, e) => _last = e.CommandResult;
                new DesignCommand();
                if (PlugIn.LoadPlugIn(typeof(RenraNexRhinoPlugIn).Assembly) == null) throw new InvalidOperationException("RenraNex.Rhino did not load.");
                RhinoDoc.Create(null);
            });
        }

        public static RhinoDoc Doc => RhinoDoc.ActiveDoc;

        /// <summary>Runs a typed command line with the answers its prompts read; returns the result and what it printed.</summary>
        public static (Result Result, string Output) Run(string script, params string[] answers) => Ui(() =>
        {
            var output = new StringWriter();
            RhinoApp.CommandLineOut = output;
            RhinoApp.CommandLineIn = new StringReader(string.Concat(answers.Select(a => a + "\n")));
            _last = Result.UnknownCommand;
            RhinoApp.RunScript(script, true);
            return (_last, output.ToString());
        });

        /// <summary>Hands a design command to the plug-in's control mode service inside a Rhino command, as a gated command does once signed in.</summary>
        public static Result Design(ICommand command)
        {
            DesignCommand.Next = command;
            return Run("TestDesign").Result;
        }

        public static void Ui(Action action) => Ui<object>(() => { action(); return null; });

        public static T Ui<T>(Func<T> func)
        {
            T result = default;
            Exception error = null;
            Eto.Forms.Application.Instance.Invoke(() =>
            {
                try { result = func(); }
                catch (Exception e) { error = e; }
            });
            if (error != null) throw new InvalidOperationException("On the UI thread: " + error.Message, error);
            return result;
        }

        class DesignCommand : Command
        {
            public static ICommand Next;
            public override string EnglishName => "TestDesign";
            protected override Result RunCommand(RhinoDoc doc, RunMode mode)
            {
                RenraNexRhinoPlugIn.RhinoViewModel.ControlModeService.RegisterExplicitCommand(Next);
                return Result.Success;
            }
        }
    }
}
