// The short definition the Grasshopper start solves once RenraNex.GH is loaded: Create Member on the three lines of
// a 600-wide, 2400-high wall frame (in the XZ plane, normal -Y) -> Create Structure -> Deconstruct Structure.
// It prints every output and runtime message; the licence check answers as it does with the Cognito stand-in.
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace GrasshopperHost
{
    internal static class WallDefinition
    {
        /// <summary>Builds and solves the definition when the loaded plug-ins hold its components; false when they do not.</summary>
        public static bool Run(GH_ComponentServer server)
        {
            var member = Create(server, "Create Member");
            var structure = Create(server, "Create Structure");
            var deconstruct = Create(server, "Deconstruct Structure");
            if (member == null || structure == null || deconstruct == null) return false;

            var lines = new[]
            {
                new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 0, 2400)),
                new LineCurve(new Point3d(600, 0, 0), new Point3d(600, 0, 2400)),
                new LineCurve(new Point3d(0, 0, 0), new Point3d(600, 0, 0)),
            };
            SetPersistent(member.Params.Input[0], lines);
            SetPersistent(member.Params.Input[2], new Vector3d(0, -1, 0));
            SetPersistent(structure.Params.Input[5], "S1");
            structure.Params.Input[0].AddSource(member.Params.Output[0]);
            deconstruct.Params.Input[0].AddSource(structure.Params.Output[0]);

            var document = new GH_Document();
            foreach (var component in new[] { member, structure, deconstruct }) document.AddObject(component, false);
            document.NewSolution(false);

            Console.WriteLine();
            Console.WriteLine("Definition: Create Member (3 lines of a 600 x 2400 wall frame) -> Create Structure -> Deconstruct Structure");
            foreach (var component in new[] { member, structure, deconstruct })
            {
                Console.WriteLine($"  {component.Name}");
                foreach (var output in component.Params.Output)
                    Console.WriteLine($"    {output.Name}: {output.VolatileDataCount} item(s){string.Concat(output.VolatileData.AllData(true).Select(g => $"\n      {g}"))}");
                foreach (GH_RuntimeMessageLevel level in new[] { GH_RuntimeMessageLevel.Error, GH_RuntimeMessageLevel.Warning, GH_RuntimeMessageLevel.Remark })
                    foreach (string message in component.RuntimeMessages(level))
                        Console.WriteLine($"    [{level}] {message}");
            }
            return true;
        }

        private static GH_Component Create(GH_ComponentServer server, string name)
        {
            var proxy = server.ObjectProxies.FirstOrDefault(p => p.Desc.Name == name && typeof(GH_Component).IsAssignableFrom(p.Type));
            return proxy == null ? null : (GH_Component)Activator.CreateInstance(proxy.Type);
        }

        private static void SetPersistent(IGH_Param param, params object[] values) =>
            param.GetType().GetMethod("SetPersistentData", new[] { typeof(object[]) })?.Invoke(param, new object[] { values });
    }
}
