// Builds stand-in Revit documents and Grasshopper solves for the tests; solves run the components through the
// Grasshopper stand-in's document, with the plug-in's services registered as its priority load does.
using Autodesk.Revit.DB;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Revit.GH.Plugin;
using RenraNex.Stud.MemberTypes;
using STUDIO.Core.Geometry.Units;
using Xunit;
using S = STUDIO.Core.Geometry;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenraNex.Revit.Tests
{
    internal static class RevitModel
    {
        private static bool _loaded;

        /// <summary>Registers the plug-in's services once, as Grasshopper's priority load does.</summary>
        public static void LoadPlugIn()
        {
            if (_loaded) return;
            Assert.Equal(GH_LoadingInstruction.Proceed, new RenraNexRevitGhAssemblyPriority().PriorityLoad());
            _loaded = true;
        }

        public static string FamiliesFolder =>
            Path.Combine(new DirectoryInfo(typeof(RenraNexRevitGhAssemblyPriority).Assembly.Location).Parent!.Parent!.FullName, "content", "Families");

        public static T First<T>(Document doc) where T : Element =>
            new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>().First();

        public static List<T> All<T>(Document doc) where T : Element =>
            new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>().ToList();

        public static void Modify(Document doc, Action action)
        {
            using var t = new Transaction(doc, "Test");
            t.Start();
            action();
            t.Commit();
        }

        /// <summary>A basic wall along +X from the origin on a wall type with the given structural layers.</summary>
        public static Wall WallWithLayers(Document doc, double length, double height, params double[] layerWidths)
        {
            Wall wall = null!;
            Modify(doc, () =>
            {
                var type = (WallType)First<WallType>(doc).Duplicate("Layers " + layerWidths.Length);
                type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(layerWidths
                    .Select(w => new CompoundStructureLayer(w, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId)).ToList()));
                wall = Wall.Create(doc, Line.CreateBound(XYZ.Zero, new XYZ(length, 0, 0)), type.Id, First<Level>(doc).Id, height, 0, false, true);
            });
            return wall;
        }

        public static StudMemberType StudType() =>
            new StudMemberType(0.3, 0.13, 0.03, 0.004, LengthUnits.Feet) { Id = Guid.NewGuid() };

        /// <summary>A structure whose members are the given polylines (one segment per line), all in one frame.</summary>
        public static RenraNex.Structures.Structure Structure(IMemberType type, params S.Point3d[][] axes)
        {
            var members = axes.Select((points, i) => new Member(
                points.Length == 2 ? new S.Line(points[0], points[1]) : new S.Polyline(points), "M" + (i + 1), new S.Vector3d(0, 1, 0))
            { MemberType = type }).ToList();
            var structure = new RenraNex.Structures.Structure(members, new[] { type.Id }, new List<Guid>(), new List<RenraNex.Connections.Connection>()) { Name = "S1" };
            var frame = new Frame(members[0]);
            foreach (var m in members.Skip(1)) { frame.MemberIds.Add(m.Id); m.AssemblyId = frame.Id; }
            structure.Assemblies.Add(frame);
            return structure;
        }

        /// <summary>Gives an input its value: persistent data when the param holds its own, otherwise a wired source.</summary>
        public static void Set(GH_Document document, GH_Component component, string input, params object[] values)
        {
            var param = component.Params.Input.Single(p => p.Name == input);
            var persistent = param.GetType().GetMethod("SetPersistentData", new[] { typeof(object[]) });
            if (persistent != null)
            {
                persistent.Invoke(param, new object[] { values });
                return;
            }

            var source = new Param_GenericObject();
            source.SetPersistentData(values);
            document.AddObject(source, false);
            param.AddSource(source);
        }

        public static List<IGH_Goo> Output(GH_Component component, string output) =>
            component.Params.Output.Single(p => p.Name == output).VolatileData.AllData(true).ToList();
    }
}
