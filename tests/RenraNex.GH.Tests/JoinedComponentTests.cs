// Components joined from RenraNexGH: one short test a job, each behind the sign-in check.
using RenraNex.GH.Core.Params;
using RenraNex.GH.Members;
using RenraNex.GH.Structures.Main;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Serialization;
using RenraNex.Structures;
using RenraNex.Stud.IO.Export.FrameCad;
using RenraNex.Stud.IO.Export.Ordering.State;
using RenraNex.Stud.IO.FrameCad.Domain.ToSpec;
using RenraNex.Stud.IO.FrameCad.Domain.ToSpec.FrameSpecStrategies;
using RenraNex.IO.Export;
using RenraNex.Stud.IO.FrameCad.Xml.V1.Document;
using RenraNexGH.Csp;
using RenraNexGH.IO;
using RenraNexGH.Members;
using RenraNexGH.Members.Transform;
using RenraNexGH.Geometry;
using RenraNexGH.Geometry.Rays;
using Rhino.Geometry;
using RenraNex.Stud.QC.WebRemovals;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Params;
using Grasshopper.Kernel.Types;
using Xunit;
using static RenraNex.GH.Tests.MemberStructureJobTests;

namespace RenraNex.GH.Tests
{
    public class JoinedComponentTests
    {
        /// <summary>
        /// A path under the temp folder with a new Guid in N format, 32 hex digits and no dashes,
        /// so each call names a different directory; the directory is not created here.
        /// </summary>
        private static string TempDir() => Path.Combine(Path.GetTempPath(), "renranex-gh-" + Guid.NewGuid().ToString("N"));

        /// <summary>A structure of the three wall lines with the library's S350, which has a machine.</summary>
        private static Structure LibraryStructure()
        {
            var s350 = new GH_MemberType(TypeLibrary.Instance.MemberTypes.First(t => t.Name == "S350"));
            var members = new CreateMember_Component();
            members.Set(0, WallLines);
            // Members are made from the shared WallLines with the direction (0, -1, 0) on input 2
            // and the library's S350 on input 3.
            members.Set(2, new Vector3d(0, -1, 0));
            members.Set(3, s350);
            members.SolveBehindSignIn();
            var create = new CreateStructure_Component();
            create.Set(0, members.Out(0).ToArray());
            create.Set(2, s350);
            // Input 5 names the structure F1.
            create.Set(5, "F1");
            create.SolveBehindSignIn();
            return create.Out<Structure>(0).Single();
        }

        [Fact]
        public void LoadProjectOutputsTheSavedStructuresAndMergesItsMemberTypes()
        {
            RenraNexProject.OpenNew();
            var saved = new RenraNexProject { Name = "P1" };
            saved.Structures.Add(Structure("Saved"));
            var savedType = S350().Value;
            saved.MemberTypes.Add(savedType);
            // The project file goes into a new temp directory.
            string file = Path.Combine(TempDir(), "P1.stud");
            RenraNexIO.SaveProjectAs(saved, file);

            var load = new LoadProject_Component();
            load.Set(0, file);
            load.SolveBehindSignIn();
            // With input 1 unset nothing is output; setting it true and solving again loads the
            // file.
            Assert.Empty(load.Out(0));

            load.Set(1, true);
            load.SolveBehindSignIn();
            var structure = load.Out<Structure>(0).Single();
            Assert.Equal("Saved", structure.Name);
            Assert.Equal(3, structure.Members.Count);
            // The saved project's member type must be found by id in the active project after
            // loading.
            Assert.Contains(RenraNexProject.ActiveProject.MemberTypes, t => t.Id == savedType.Id);
        }

        [Fact]
        public void TwoLibraryWallsSavedLoadIntoTheTemplateProjectAndSaveAgain()
        {
            RenraNexProject.OpenNew();
            string dir = TempDir();
            // Saves the given structures through the save component to dir/name.stud with input 3
            // true, and checks that the file now exists.
            void Save(string name, IEnumerable<Structure> structures)
            {
                var save = new RenraNex.GH.IO.SaveProject_Component();
                save.Set(0, dir);
                save.Set(1, name);
                save.Set(2, structures.Select(s => new GH_Structure(s)).ToArray());
                save.Set(3, true);
                save.SolveBehindSignIn();
                Assert.True(File.Exists(Path.Combine(dir, name + ".stud")));
            }
            // Two structures built the same way from the library's S350.
            var walls = new[] { LibraryStructure(), LibraryStructure() };
            Save("Walls", walls);

            var load = new LoadProject_Component();
            load.Set(0, Path.Combine(dir, "Walls.stud"));
            load.Set(1, true);
            load.SolveBehindSignIn();
            var loaded = load.Out<Structure>(0);
            // The loaded structures keep their ids, in the order they were saved.
            Assert.Equal(walls.Select(w => w.Id), loaded.Select(s => s.Id));
            // The loaded structures are saved again under another name, and that save must also
            // write its file.
            Save("Again", loaded);
        }

        [Fact]
        public void HowickCsvImportsIntoOneFrameOfTheGivenMembers()
        {
            RenraNexProject.OpenNew();
            // The active project gets Stud350 before the import runs.
            RenraNexProject.ActiveProject.MemberTypes.Add(Stud350.Value);
            var import = new ImportStudCsv_Component();
            import.Set(0, "UNIT,MILLIMETRE\nFRAMESET,W7\nCOMPONENT,A,NRM,2,2400\nCOMPONENT,B,NRM,1,600\n");
            import.Set(1, Plane.WorldZX);
            import.Set(2, Stud350);
            import.SolveBehindSignIn();

            // The text names frameset W7 and has two COMPONENT rows; the structure is expected to
            // be named W7, with members of 600, 2400 and 2400, all of the given type.
            var structure = import.Out<Structure>(0).Single();
            Assert.Equal("W7", structure.Name);
            Assert.Equal(new[] { 600.0, 2400, 2400 }, structure.Members.Select(m => Math.Round(m.Length, 6)).OrderBy(l => l));
            Assert.All(structure.Members, m => Assert.Equal(Stud350.Value.Id, m.MemberTypeId));
        }

        [Fact]
        public void FrameCadXmlImportsTheFramesMembers()
        {
            RenraNexProject.OpenNew();
            var structure = LibraryStructure();
            var s350 = TypeLibrary.Instance.MemberTypes.First(t => t.Name == "S350");
            // The library structure's members are written out as XML text with one InPlace frame
            // spec strategy, in millimetres, for the S350 machine, and that text then goes into
            // the import component.
            var exporter = new XmlExporter(new SpecGenerator(new List<IFrameSpecStrategy> { new InPlace() }), new SpecToXmlV1()) { ExportUnits = STUDIO.Core.Geometry.Units.LengthUnits.Millimeters };
            string xml = exporter.CreateExportData(s350.Machine, structure.Members, new FabExportOptions(TempDir())).GetExportDataString();

            var import = new ImportFrameCadXml_Component();
            import.Set(0, xml);
            import.Set(1, new GH_MemberType(s350));
            import.SolveBehindSignIn();

            var imported = import.Out<Structure>(0).Single();
            // Lengths are rounded to one decimal and sorted on both sides, so small differences
            // from the text round trip don't fail the match.
            Assert.Equal(structure.Members.Select(m => Math.Round(m.Length, 1)).OrderBy(l => l),
                         imported.Members.Select(m => Math.Round(m.Length, 1)).OrderBy(l => l));
        }

        [Fact]
        public void DeconstructKitListsMembersStackByStackBottomBeforeTop()
        {
            var members = Structure().Members.ToList();
            var kit = new Kit();
            kit.Stacks.Add(new Stack(3000));
            kit.Stacks[0].Bottom.Add(members[0]);
            kit.Stacks[0].Top.Add(members[2]);
            kit.Stacks.Add(new Stack(3000));
            kit.Stacks[1].Bottom.Add(members[1]);

            var deconstruct = new DeconstructKit_Component();
            deconstruct.Set(0, new GH_KitData(new KitData(kit)));
            deconstruct.SolveBehindSignIn();

            // Ids are expected stack by stack and bottom before top: member 0 and then member 2
            // from stack 0, then member 1 from stack 1, with stack indices 0, 0, 1 and the top
            // flag set only for member 2.
            Assert.Equal(new[] { members[0].Id, members[2].Id, members[1].Id }, deconstruct.Out<Guid>(0));
            Assert.Equal(new[] { 0, 0, 1 }, deconstruct.Out<int>(1));
            Assert.Equal(new[] { false, true, false }, deconstruct.Out<bool>(2));
        }

        /// <summary>
        /// Builds a variable with the given name and domain values and returns its goo.
        /// </summary>
        private static IGH_Goo Variable(string name, params object[] domain)
        {
            var create = new CreateVariable();
            create.Set(0, name);
            create.Set(1, domain);
            create.SolveBehindSignIn();
            return create.Out(0).Single();
        }

        [Fact]
        public void SolveCspAssignsValuesThatMeetTheScriptedConstraint()
        {
            // x + 1 < y holds only for x 1 and y 3: x 2 would need y above 3, and x 1 with y 2
            // gives 2 < 2, which is false.
            var x = Variable("x", 3.0, 2.0, 1.0);
            var y = Variable("y", 1.0, 2.0, 3.0);
            var constraint = new CreateBinaryConstraint();
            constraint.Set(0, x);
            constraint.Set(1, y);
            constraint.Set(2, "x + 1 < y");
            constraint.SolveBehindSignIn();

            var solve = new SolveCsp();
            solve.Set(0, x, y);
            solve.Set(1, constraint.Out(0).Single());
            solve.SolveBehindSignIn();

            // Values are expected in the variables' input order, x then y.
            Assert.Equal(new[] { 1.0, 3.0 }, solve.Out<double>(0));
        }
            [Fact]
        public void MembersInALineLaysTheMembersEndToEndWithTheGap()
        {
            var line = new MembersInALine_Component();
            line.Set(0, Plane.WorldXY);
            // Plane WorldXY and a gap of 10.
            line.Set(1, 10.0);
            line.SolveBehindSignIn();

            var structure = Structure();
            var apply = new ApplyMemberTransform_Component();
            apply.Set(0, new GH_Structure(structure));
            apply.Set(1, line.Out(0).Single());
            apply.SolveBehindSignIn();

            // Output 1 lists the member ids as text, in the structure's member order.
            Assert.Equal(structure.Members.Select(m => m.Id.ToString()), apply.Out<string>(1));
            var moved = apply.Out<Structure>(0).Single().Members.ToList();
            Assert.Equal(0, moved[0].Axis.Start.DistanceTo(new STUDIO.Core.Geometry.Point3d(0, 0, 0)), 6);
            for (int i = 1; i < moved.Count; i++)
                Assert.Equal(moved[i - 1].Length + 10, moved[i].Axis.Start.DistanceTo(moved[i - 1].Axis.Start), 6);
        }

        [Fact]
        public void RayFromInsideTheWallRunsToItsFirstEdge()
        {
            var ray = new CreateRay_Component();
            // The ray starts at (100, 1200), inside the 3000 by 2400 wall, and points along +X.
            ray.Set(0, new Point3d(100, 1200, 0));
            ray.Set(1, new Vector3d(1, 0, 0));
            ray.Set(2, Plane.WorldXY);
            ray.SolveBehindSignIn();

            var hit = new RayPlanarSubdivisionIntersection_Component();
            hit.Set(0, JobTests.WallPSub(3000, 2400));
            hit.Set(1, ray.Out(0).Single());
            hit.SolveBehindSignIn();

            var result = hit.Out<Line>(0).Single();
            Assert.Equal(0, result.From.DistanceTo(new Point3d(100, 1200, 0)), 6);
            // The first edge along +X is x = 3000, so the line runs from the start point to (3000,
            // 1200).
            Assert.Equal(0, result.To.DistanceTo(new Point3d(3000, 1200, 0)), 6);
        }
            [Fact]
        public void NameMembersGivesPrefixedLettersInOrder()
        {
            var name = new NameMembers_Component();
            name.Set(0, MemberStructureJobTests.Members().ToArray());
            name.Set(1, true);
            name.Set(2, "W");
            name.SolveBehindSignIn();

            // With input 1 true and prefix W, the three members are named WA, WB and WC in input
            // order.
            Assert.Equal(new[] { "WA", "WB", "WC" }, name.Out<Member>(0).Select(m => m.Name));
        }

        [Fact]
        public void HasAttributeHoldsOnlyForTheMatchingValue()
        {
            var add = new RenraNex.GH.RenraNexObjects.Changes.AddAttribute_Component();
            add.Set("RenraNex Object", MemberStructureJobTests.Members()[0]);
            add.Set("Key", "phase");
            add.Set("Value", "1");
            add.Solve();
            // The changed member is unwrapped so the conditions can check it directly.
            var member = add.Out("RenraNex Object").Single().ScriptVariable();

            // Builds a HasAttribute condition for the key phase with the given value.
            STUDIO.Core.Conditions.ICondition Condition(string value)
            {
                var has = new RenraNexGH.Conditions.IAttributables.HasAttribute();
                has.Set(0, "phase");
                has.Set(1, value);
                has.SolveBehindSignIn();
                return has.Out<STUDIO.Core.Conditions.ICondition>(0).Single();
            }

            Assert.True(Condition("1").Check(member));
            // The key is the same in both checks, so the condition must compare the value and not
            // only the key.
            Assert.False(Condition("2").Check(member));
        }

        [Fact]
        public void ChangeAllIdsGivesEveryMemberANewId()
        {
            var structure = Structure();
            var change = new RenraNexGH.Utility.ChangeAllIdsInStructure_Component();
            change.Set(0, new GH_Structure(structure));
            change.SolveBehindSignIn();

            var changed = change.Out<Structure>(0).Single();
            Assert.NotEqual(structure.Id, changed.Id);
            Assert.Equal(3, changed.Members.Count);
            // The count stays at 3, and no old member id may remain: the old and new id sets must
            // not intersect.
            Assert.Empty(changed.Members.Select(m => m.Id).Intersect(structure.Members.Select(m => m.Id)));
        }

        [Fact]
        public void KitOrdererPutsTheLongMembersOnBottomsAndTheShortOneOnATop()
        {
            var structure = Structure();
            var orderer = new KitOrderer_Component();
            orderer.Set(0, new GH_Structure(structure));
            // Inputs 1 and 2 are both FalseCondition, so they match no member.
            orderer.Set(1, new GH_Condition<Member>(new FalseCondition<Member>()));
            orderer.Set(2, new GH_Condition<Member>(new FalseCondition<Member>()));
            orderer.Set(3, new GH_HealthCheck(new DisengagedRollers(10, 50, 3, 3)));
            orderer.SolveBehindSignIn();

            var order = orderer.Out<KitData>(0).Single().GetMemberOrder();
            // Fixture members ordered longest first, so ids[0] and ids[1] are the two 2400 members
            // and ids[2] is the shortest.
            var ids = structure.Members.OrderByDescending(m => m.Length).Select(m => m.Id).ToList();
            Assert.Equal(ids.OrderBy(i => i), order.Select(o => o.MemberId).OrderBy(i => i));
            Assert.Equal(new[] { ids[0], ids[1] }.OrderBy(i => i), order.Where(o => !o.isTop).Select(o => o.MemberId).OrderBy(i => i));
            // Every member must be placed; the two long members must be the only ones on bottoms,
            // and the short one must be the only one on a top.
            Assert.Equal(ids[2], order.Single(o => o.isTop).MemberId);
        }
    }
}
