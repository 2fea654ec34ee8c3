// Drives components through the Grasshopper stand-in: inputs as persistent data, a full host solve,
// or the solve behind the sign-in check (BeforeSolveInstance and SolveInstance per iteration, as the host
// matches them, without AfterSolveInstance where STUDIOLicensedComponent checks the licence).
using System.Reflection;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

// The components share RenraNexProject.ActiveProject (a static), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RenraNex.Sandbox.GH.Tests
{
    internal static class GhHost
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static void Set(this GH_Component component, int input, params object[] values)
        {
            var param = component.Params.Input[input];
            var setPersistent = param.GetType().GetMethod("SetPersistentData", new[] { typeof(object[]) });
            if (setPersistent != null) { setPersistent.Invoke(param, new object[] { values }); return; }
            // A param without persistent data gets its values from a wired source, as on the canvas.
            foreach (var old in param.Sources.ToList()) param.RemoveSource(old);
            var source = new Grasshopper.Kernel.Parameters.Param_GenericObject();
            source.SetPersistentData(values);
            param.AddSource(source);
        }

        public static void SolveBehindSignIn(this GH_Component component)
        {
            foreach (var output in component.Params.Output) output.ClearData();
            component.CollectData();
            var accessType = typeof(GH_Component).Assembly.GetType("Grasshopper.Kernel.GH_DataAccess", true)!;
            var access = (IGH_DataAccess)Activator.CreateInstance(accessType, Any, null, new object[] { component }, null)!;
            typeof(GH_Component).GetMethod("RunBeforeSolveInstance", Any)!.Invoke(component, null);
            var solve = typeof(GH_Component).GetMethod("RunSolveInstance", Any)!;
            foreach (var _ in (IEnumerable<int>)accessType.GetMethod("Iterations", Any)!.Invoke(access, null)!)
                solve.Invoke(component, new object[] { access });
        }

        public static List<IGH_Goo> Out(this GH_Component component, int output) =>
            component.Params.Output[output].VolatileData.AllData(true).ToList();

        public static List<T> Out<T>(this GH_Component component, int output) =>
            component.Out(output).Select(g => (T)g.ScriptVariable()).ToList();

        public static IEnumerable<string> Errors(this GH_Component component) =>
            component.RuntimeMessages(GH_RuntimeMessageLevel.Error);
    }
}

namespace RenraNex.Sandbox.GH.Tests
{
    internal static class GhHostByName
    {
        /// <summary>Sets an input found by its name (keyed components register inputs by key).</summary>
        public static void Set(this GH_Component component, string input, params object[] values) =>
            component.Set(component.Params.Input.FindIndex(p => p.Name == input), values);

        public static List<IGH_Goo> Out(this GH_Component component, string output) =>
            component.Out(component.Params.Output.FindIndex(p => p.Name == output));

        /// <summary>The host's full solve (no licence check applies to keyed/change components).</summary>
        public static void Solve(this GH_Component component)
        {
            var document = new GH_Document();
            document.AddObject(component, false);
            document.NewSolution(false);
        }
    }
}
