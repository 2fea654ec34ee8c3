/*
 * Covers the rules and error paths behind the sandbox jobs, grouped by job: Unistrut tag parsing
 * and punch placement, staggered noggin bays, work package assets and DBC export, assembly steps,
 * and domain split. Spec parsing and structure import are called directly through FromSTP and
 * StrutProjectImporter, while the other tests go through components solved with SolveBehindSignIn,
 * or with Solve for noggins. SolveError turns a failed solve into its inner exception so a test
 * can check the message. Noggins and Added build a noggin run on a stud wall and then pick out the
 * new members in X order.
 */
using RenraNex.GH.Tests;
using System.Reflection;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Sandbox.GH.AssemblySteps.Components;
using RenraNex.Sandbox.GH.Mellafen.Components;
using RenraNex.Sandbox.GH.Unistrut.Components;
using RenraNex.Sandbox.GH.Unistrut.Model;
using RenraNex.Sandbox.GH.Unistrut.Model.Spec;
using RenraNex.Sandbox.GH.WallSplit.Components;
using RenraNex.Sandbox.GH.WorkPackages.Components;
using RenraNex.Sandbox.GH.WorkPackages.Model;
using RenraNex.Sandbox.GH.WorkPackages.Model.Assets;
using RenraNex.Structures;
using Rhino.Geometry;
using STUDIO.Core.Export;
using STUDIO.GH.Params;
using Xunit;
using static RenraNex.Sandbox.GH.Tests.JobTests;

namespace RenraNex.Sandbox.GH.Tests
{
    /// <summary>The rules, branches and error paths the sandbox jobs rest on.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Builds a straight axis along X that starts at the origin and is the given length long,
        /// for the tags and punches to be tested against.
        /// </summary>
        private static LineCurve Axis(double length) => new LineCurve(new Point3d(0, 0, 0), new Point3d(length, 0, 0));

        /// <summary>
        /// SolveBehindSignIn reports a failing solve as a TargetInvocationException, and the inner
        /// exception carries the component's own message.
        /// </summary>
        private static Exception SolveError(GH_Component component) =>
            Assert.Throws<TargetInvocationException>(() => component.SolveBehindSignIn()).InnerException;

        // ---- Unistrut ----

        [Fact]
        public void StpTagsGroupMembersByAssemblySkipOtherTagsAndShareEveryPunch()
        {
            // M2's tag has an _Roof suffix after a space, LABEL_X is neither an AXIS nor a PUNCH
            // tag, and the two punches are given as a point and a plane.
            var spec = new FromSTP().Import(new List<(object, string)>
            {
                (Axis(1000), "AXIS_M1_P1000_Left_Bottom_0,0,1_A1"),
                (Axis(2000), "AXIS_M2_P1001_Right_Top_0,0,1_A1 _Roof"),
                (Axis(500), "AXIS_M3_P1000_0_0_0,0,1_A2"),
                (Axis(300), "LABEL_X"),
                (new Point3d(5, 0, 0), "PUNCH_HOLE"),
                (Plane.WorldYZ, "PUNCH_CUT"),
            });

            // Assemblies come out in the order their names first appear, and each holds its
            // members in input order.
            Assert.Equal(new[] { "A1", "A2" }, spec.Assemblies.Select(a => a.Name));
            var a1 = spec.Assemblies[0];
            Assert.Equal(new[] { "M1", "M2" }, a1.Members.Select(m => m.Name));
            Assert.Equal(XJustification.Right, a1.Members[1].XJustification);
            Assert.Equal(YJustification.Top, a1.Members[1].YJustification);
            // The suffix after the space, without its underscore, becomes Tags, while a tag with
            // no suffix leaves Tags empty.
            Assert.Equal("Roof", a1.Members[1].Tags);
            Assert.Equal(string.Empty, a1.Members[0].Tags);
            // The 0,0,1 field of the tag sets ProfileYAxis.
            Assert.Equal(1, a1.Members[0].ProfileYAxis.Z);
            // Every assembly gets both punches, in input order, whichever assembly its members
            // belong to.
            Assert.All(spec.Assemblies, a => Assert.Equal(new[] { "HOLE", "CUT" }, a.Punches.Select(p => p.PunchType)));
        }

        [Fact]
        public void AnUnsupportedGeometryOrProfileIsAnError()
        {
            // A Vector3d paired with a punch tag makes FromSTP throw, and GetSetup throws
            // ArgumentException for the lower-case name p1000.
            Assert.Throws<Exception>(() => new FromSTP().Import(new List<(object, string)> { (new Vector3d(1, 0, 0), "PUNCH_HOLE") }));
            Assert.Throws<ArgumentException>(() => new UnistrutLibrary().GetSetup("p1000"));

            var spec = new CreateStrutProject_Component();
            spec.Set(0, new Mesh());
            spec.Set(1, "AXIS_M1_P1000_0_0_0,0,1_A1");
            // Through the component, a mesh given as the axis geometry fails the solve with an
            // Unsupported geometry type message.
            Assert.StartsWith("Unsupported geometry type", SolveError(spec).Message);
        }

        [Fact]
        public void ADoubleProfileGivesTwoMembersAndOnlyPunchesNearTheAxisAreApplied()
        {
            var spec = new FromSTP().Import(new List<(object, string)>
            {
                (Axis(1000), "AXIS_M1_P1001_0_0_0,0,1_A1"),
                (new Point3d(250, 0, 0), "PUNCH_HOLE"),
                (new Point3d(250, 0, 50), "PUNCH_FAR"),
            });

            // P1001 yields two members for the one axis, and the punch at z 50, off the axis, is
            // dropped while the one on the axis at x 250 goes onto both members.
            var structure = new StrutProjectImporter(new UnistrutLibrary()).Import(spec).Single();

            Assert.Equal(2, structure.Members.Count);
            var zs = structure.Members.Select(m => m.Axis.PointAtParameter(0.5).Z).OrderBy(z => z).ToList();
            Assert.Equal(1.625, zs[1] - zs[0], 6);
            Assert.All(structure.Members, m => Assert.Equal("HOLE", Assert.IsType<RenraNex.Operations.Machine1dPunch>(m.Operations.Single()).Name));
            // Both members also join the structure's single assembly.
            Assert.All(structure.Members, m => Assert.Equal(structure.Assemblies.Single().Id, m.AssemblyId));
        }

        [Fact]
        public void APunchAtAJointOfTwoMembersIsAppliedOnceToEachAndOtherHolesStay()
        {
            var spec = new FromSTP().Import(new List<(object, string)>
            {
                (Axis(1000), "AXIS_M1_P1000_0_0_0,0,1_A1"),
                (new LineCurve(new Point3d(1000, 0, 0), new Point3d(2000, 0, 0)), "AXIS_M2_P1000_0_0_0,0,1_A1"),
                (new Point3d(1000, 0, 0), "PUNCH_HOLE"),
                (new Point3d(500, 0, 0), "PUNCH_HOLE"),
            });

            // The HOLE at x 1000 is the joint where M1 ends and M2 starts, so each member gets it
            // once, and M1 also gets the HOLE at 500, which gives counts of 2 and 1.
            var structure = new StrutProjectImporter(new UnistrutLibrary()).Import(spec).Single();

            // M1 keeps its own second hole of the same type.
            Assert.Equal(new[] { 2, 1 }, structure.Members.Select(m => m.Operations.Count));
        }

        // ---- Mellafen ----

        private static Structure Noggins(Structure wall, IMemberType type, double minBay, params GeometryBase[] openings)
        {
            // The noggin line runs at z 1200 from x -100 to 2000, past both ends of every wall
            // used here, and the offset is 0, so the only shift off z 1200 checked below is half
            // the member height.
            var noggin = new AddStaggeredNoggin_Component();
            noggin.Set("Structure", new GH_Structure(wall));
            noggin.Set("Lines", new Line(new Point3d(-100, 0, 1200), new Point3d(2000, 0, 1200)));
            // Openings is set only when some are given, so otherwise the input stays empty.
            if (openings.Length > 0) noggin.Set("Openings", openings);
            noggin.Set("Offset", 0.0);
            noggin.Set("Min Bay Width", minBay);
            noggin.Set("Member Type", new GH_MemberType(type));
            noggin.Solve();
            Assert.Empty(noggin.Errors());
            return ((GH_Structure)noggin.Out("Structure").Single()).Value;
        }

        /// <summary>
        /// Everything not named Stud counts as added, sorted by midpoint X so the bays read from
        /// left to right.
        /// </summary>
        private static List<Member> Added(Structure s) => s.Members.Where(m => m.Name != "Stud").OrderBy(m => m.Axis.PointAtParameter(0.5).X).ToList();

        [Fact]
        public void NeighbouringBaysAlternateUpAndDown()
        {
            var type = S350();
            // Studs at 0, 600 and 1200 give two 600-wide bays.
            var added = Added(Noggins(Wall(type, 0, 600, 1200), type, 300));

            Assert.Equal(2, added.Count);
            double z0 = added[0].Axis.PointAtParameter(0.5).Z - 1200, z1 = added[1].Axis.PointAtParameter(0.5).Z - 1200;
            // With offset 0 and height 41.3, the first noggin sits 20.65 off the line and the
            // second sits the same distance on the other side.
            Assert.Equal(type.Height / 2, Math.Abs(z0), 6);
            Assert.Equal(-z0, z1, 6);
        }

        [Fact]
        public void AGapNarrowerThanTheMinimumBayIsBridged()
        {
            var type = S350();
            // With studs at 0, 20 and 620, the 20 gap is under the 300 minimum, so one 620-long
            // noggin spans 0 to 620 instead of two noggins.
            var added = Added(Noggins(Wall(type, 0, 20, 620), type, 300));

            Assert.Equal(620, added.Single().Length, 6);
        }

        [Fact]
        public void ABayCrossingAnOpeningGetsNoNoggin()
        {
            var type = S350();
            // The closed square spans x 700 to 1100 and z 1000 to 1400, so it covers the noggin
            // line inside the 600 to 1200 bay.
            var opening = new PolylineCurve(new[] { new Point3d(700, 0, 1000), new Point3d(1100, 0, 1000), new Point3d(1100, 0, 1400), new Point3d(700, 0, 1400), new Point3d(700, 0, 1000) });
            var added = Added(Noggins(Wall(type, 0, 600, 1200), type, 300, opening));

            // Only the 0 to 600 bay keeps a noggin, with its midpoint at x 300.
            Assert.Equal(300, added.Single().Axis.PointAtParameter(0.5).X, 6);
        }

        // ---- work packages ----

        private static GH_RenraNexObject CsvAsset(string name)
        {
            var csv = new CSV { Name = name };
            csv.AddRow(new CSVRow("a", 1));
            return new GH_RenraNexObject(new CsvAsset(csv));
        }

        [Fact]
        public void ExportOffWritesNothingAndEchoesFalse()
        {
            string folder = Path.Combine(Path.GetTempPath(), "renranex-wp-" + Guid.NewGuid().ToString("N"));
            var export = new ExportAsset_Component();
            export.Set(0, CsvAsset("off"));
            export.Set(1, folder);
            // Input 2 switches writing, and when it is false not even the folder is created.
            export.Set(2, false);
            export.SolveBehindSignIn();

            Assert.False(export.Out<bool>(0).Single());
            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void AFileAssetKeepsTheBytesItReadAndWritesThemUnderItsName()
        {
            string source = Path.GetTempFileName();
            File.WriteAllBytes(source, new byte[] { 1, 2, 3 });
            var create = new CreateFileAsset_Component();
            create.Set(0, "copy.bin");
            create.Set(1, source);
            create.SolveBehindSignIn();
            // Overwriting the source after solving shows that the asset keeps the bytes it read at
            // solve time rather than reading the path again on export.
            File.WriteAllBytes(source, new byte[] { 9 });

            string folder = Path.Combine(Path.GetTempPath(), "renranex-wp-" + Guid.NewGuid().ToString("N"));
            ((IWorkAsset)((GH_RenraNexObject)create.Out(0).Single()).Value).Export(folder);

            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(folder, "copy.bin")));
        }

        [Fact]
        public void OnlyWorkAssetsAndPackagesCanBeIncluded()
        {
            // A plain Work value is not a work asset, so both the package component and the export
            // component reject it, each with its own message.
            var work = new CreateWorkPackage_Component();
            work.Set(0, "WP1");
            work.Set(2, new GH_RenraNexObject(new Work("not an asset")));
            Assert.Equal("Attempted to include object that was not a work asset", SolveError(work).Message);

            var export = new ExportAsset_Component();
            export.Set(0, new GH_RenraNexObject(new Work("WP1")));
            export.Set(1, Path.GetTempPath());
            export.Set(2, false);
            Assert.Equal("Invalid work asset", SolveError(export).Message);
        }

        [Fact]
        public void DbcExportBucketsFabWorkByMemberTypeAndBatchesByLength()
        {
            // Piece makes a work item whose attributes carry the action, the member type and the
            // length as text.
            Work Piece(string type, double length, string action = "Fab")
            {
                var w = new Work(type + length);
                w.Attributes.Add("Action", action);
                w.Attributes.Add("MemberType", type);
                w.Attributes.Add("Length", length.ToString());
                return w;
            }
            var building = new Work("Building");
            // The building holds four Fab pieces and one Ship piece under one parent.
            building.Children.AddRange(new IWork[] { Piece("A", 6000), Piece("A", 6000), Piece("A", 3000), Piece("B", 2000), Piece("A", 4000, "Ship") });

            var dbc = new DBCExport_Component();
            dbc.Set(0, new GH_RenraNexObject(building));
            dbc.SolveBehindSignIn();

            var buckets = ((IWork)((GH_RenraNexObject)dbc.Out(0).Single()).Value).Children;
            Assert.Equal(new[] { "A", "B" }, buckets.Select(b => b.Name));
            // In bucket A, the two Fab pieces of 6000 merge into a 12000 batch, the 3000 piece
            // stands alone and the 4000 Ship piece is left out, while B's single 2000 piece forms
            // its own batch.
            Assert.Equal(new[] { "12000", "3000" }, buckets[0].Children.Select(b => b.Attributes["Length"]));
            Assert.Equal(new[] { "2000" }, buckets[1].Children.Select(b => b.Attributes["Length"]));
        }

        // ---- assembly steps ----

        [Fact]
        public void AssemblyStepsAddEachAssemblyInTurnAndHoldDelayedMembersUntilTheirAssembliesAreIn()
        {
            var type = S350();
            var wall = Wall(type, 0, 600, 1200, 1800);
            var m = wall.Members.ToList();
            // m[1] belongs to W1 but is marked to wait for W2.
            m[1].Attributes.Add("DelayAssembly", "W2");
            var w1 = new RenraNex.Assemblies.Frame { Name = "W1", MemberIds = new List<Guid> { m[0].Id, m[1].Id }, Plane = STUDIO.Core.Geometry.Plane.XY };
            var w2 = new RenraNex.Assemblies.Frame { Name = "W2", MemberIds = new List<Guid> { m[2].Id, m[3].Id }, Plane = STUDIO.Core.Geometry.Plane.XY };
            foreach (var a in new[] { w1, w2 }) { wall.Assemblies.Add(a); a.Parent = wall; }
            m[0].AssemblyId = m[1].AssemblyId = w1.Id;
            m[2].AssemblyId = m[3].AssemblyId = w2.Id;

            var steps = new AssemblySteps_Component();
            steps.Set(0, new GH_Structure(wall));
            // There are three steps: to Building adding W1, then adding W2, then to Building with
            // no assembly added.
            steps.Set(1, "Building/W1", "Building/W2", "Building/");
            steps.SolveBehindSignIn();

            // Matching applies the condition found at the given output and step to the four
            // members.
            List<Member> Matching(int output, int step) =>
                m.Where(((STUDIO.GH.Params.GH_Condition)steps.Out(output)[step]).Value.Check).ToList();
            // At step 0, output 1 holds m[0] alone because m[1] is held back; at step 1 it holds
            // m[1] with W2's members while output 0 holds the earlier m[0]; and step 2 adds
            // nobody.
            Assert.Equal(new[] { m[0] }, Matching(1, 0));
            Assert.Equal(new[] { m[1], m[2], m[3] }, Matching(1, 1));
            Assert.Equal(new[] { m[0] }, Matching(0, 1));
            Assert.Empty(Matching(1, 2));
        }

        [Fact]
        public void AnAssemblyStepTrimsItsTargetAndAddedNames()
        {
            // The text before the slash is the target and the comma-separated list after it gives
            // the added names, with surrounding spaces trimmed.
            var step = RenraNex.Sandbox.GH.AssemblySteps.Model.AssemblyStep.From("1-Wall /9-Window, 10-Door");

            Assert.Equal("1-Wall", step.To);
            Assert.Equal(new[] { "9-Window", "10-Door" }, step.Add);
        }

        // ---- domain split ----

        [Fact]
        public void PrototypesLongerThanTheDomainPlaceNothing()
        {
            var split = new DomainSplit_Component();
            split.Set(0, new Interval(0, 500));
            split.Set(1, new Interval(0, 600));
            // The only prototype, 600, does not fit in the 500 domain, so nothing is placed.
            split.SolveBehindSignIn();

            Assert.Empty(split.Out(0));
        }
    }
}
