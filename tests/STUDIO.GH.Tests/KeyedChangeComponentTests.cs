// A keyed change component (a StructureChangeComponent of RenraNex.GH.Core, as RenraNex.GH's Remove Members derives it) solved
// by the Grasshopper stand-in host on a RenraNex structure: the change applies to a copy, which is regenerated.
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using RenraNex.Changes.Structures;
using RenraNex.Connections;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Extensions;
using STUDIO.GH.Params;
using Xunit;
using MemberLength = RenraNex.Conditions.Members.Length;

namespace STUDIO.GH.Tests
{
    public class KeyedChangeComponentTests
    {
        /// <summary>
        /// The test registers only the condition input and builds the change; the structure arrives
        /// on input 0 and the results come out on outputs 0 and 1, as the test reads them.
        /// </summary>
        private sealed class RemoveMembers_Component : StructureChangeComponent
        {
            public RemoveMembers_Component() : base("Remove Members", "RemMem", "Remove members from a structure", "Test", "Test") { }
            protected override Bitmap Icon => null;
            public override Guid ComponentGuid => new Guid("5d0c9a4e-8f31-4b7a-9e62-3c1d2b7f0a55");
            /// <summary>
            /// The input is optional, so the solve does not stop when nothing is connected;
            /// GetChange reads it back by this same name.
            /// </summary>
            protected override void RegisterChangeInputParams(ParamRegistry registry) =>
                registry.AddCondition<Member>("Member Condition", "C", "Member Condition").Optional();
            /// <summary>
            /// A new RemoveMembers is built on each solve from the condition read under the
            /// registered name.
            /// </summary>
            protected override IChange<Structure> GetChange(ParamAccess access) =>
                new RemoveMembers(access.Condition<Member>("Member Condition").OrTrue());
        }

        /// <summary>Two 2400 studs on a 600 plate in the XZ plane, all S350, not connected, in a new project.</summary>
        private static Structure Wall()
        {
            // The types are refreshed and a new project opened first, so the S350 lookup below has
            // member types to search.
            TypeLibrary.Instance.RefreshTypes().Wait();
            RenraNexProject.OpenNew();
            var s350 = RenraNexProject.ActiveProject.MemberTypes.First(t => t.Name == "S350");
            // Vertical members (equal x) get the vector (1,0,0) and others (0,0,1), so A and B get
            // X and C gets Z.
            Member Stud(double x0, double z0, double x1, double z1, string name) =>
                new Member(new Line(new Point3d(x0, 0, z0), new Point3d(x1, 0, z1)), name, x0 == x1 ? new Vector3d(1, 0, 0) : new Vector3d(0, 0, 1)) { MemberTypeId = s350.Id };
            // A and B are 2400 long and C is 600, so only C falls in the 0 to 1000 length domain
            // the test uses.
            var members = new List<Member> { Stud(0, 0, 0, 2400, "A"), Stud(600, 0, 600, 2400, "B"), Stud(0, 0, 600, 0, "C") };
            var structure = new Structure(members, new[] { s350.Id }, new Guid[0], new List<Connection>()) { Name = "S1" };
            structure.Regenerate();
            RenraNexProject.ActiveProject.Structures.Add(structure);
            return structure;
        }

        [Fact]
        public void RemoveMembersSolvedByTheHostRemovesTheShortMemberFromACopyOfTheStructure()
        {
            var structure = Wall();
            var component = new RemoveMembers_Component();
            ((Structure_Param)component.Params.Input[0]).SetPersistentData(new GH_Structure(structure));
            var condition = new Param_GenericObject();
            condition.SetPersistentData(new GH_Condition<Member>(new MemberLength(new Domain(0, 1000), false)));
            component.Params.Input[1].AddSource(condition);

            // The solve runs right away, so the outputs can be read on the next lines.
            component.ComputeData();

            Assert.Empty(component.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            var result = Assert.IsType<GH_Structure>(Assert.Single(component.Params.Output[0].VolatileData.AllData(true))).Value;
            // C is gone from the result while the original structure still holds all three
            // members, so the change was applied to a copy.
            Assert.Equal(new[] { "A", "B" }, result.Members.Select(m => m.Name).OrderBy(n => n));
            Assert.Equal(3, structure.Members.Count);
            // The second output carries the change object itself.
            Assert.IsType<RemoveMembers>(Assert.IsType<GH_Change>(Assert.Single(component.Params.Output[1].VolatileData.AllData(true))).Value);
        }
    }
}
