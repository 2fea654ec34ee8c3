/*
 * Runs single Grasshopper components, one job per test, by setting their inputs by index or by
 * input name, solving them and reading their outputs back. Most tests chain components, passing
 * one component's output goo straight into the next one's input, and check only the final result.
 * Fixtures such as Structure() and Stud350 come in through the static import of
 * MemberStructureJobTests. WallPSub and FramedStructure build inputs that several tests share, and
 * WallPSub is also called from JoinedComponentTests.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Assemblies;
using RenraNex.GH.Conditions.Members;
using RenraNex.GH.Drawing.Draw;
using RenraNex.GH.Drawing.Members;
using RenraNex.GH.IO;
using RenraNex.GH.IO.MemberTables;
using RenraNex.GH.IO.Trees;
using RenraNex.GH.Structures.Main;
using STUDIO.Core.Export;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Geometry.PSubs;
using RenraNex.GH.Members;
using RenraNex.GH.Members.Naming;
using RenraNex.GH.Regions.Face;
using RenraNex.GH.Regions.Main;
using RenraNex.GH.Regions.Modifiers;
using RenraNex.Regions;
using RenraNex.GH.QC;
using RenraNex.GH.QC.Checks;
using RenraNex.GH.RenraNexObjects;
using RenraNex.GH.RenraNexObjects.Changes;
using RenraNex.GH.Structures.Changes;
using RenraNex.GH.Structures.Utility;
using RenraNex.GH.Utility;
using RenraNex.Members;
using RenraNex.Stud.MemberTypes;
using RenraNex.Structures;
using Rhino.Geometry;
using STUDIO.GH.Params;
using Xunit;
using static RenraNex.GH.Tests.MemberStructureJobTests;

namespace RenraNex.GH.Tests
{
    /// <summary>One short test a Grasshopper job, each through the real components behind the sign-in check.</summary>
    public class JobTests
    {
        [Fact]
        public void ToJsonWritesTheObjectsProperties()
        {
            // The first fixture member is renamed through its Value before it is passed in.
            var member = MemberStructureJobTests.Members()[0];
            member.Value.Name = "Stud-A";
            var toJson = new ToJson();
            toJson.Set(0, member);
            toJson.SolveBehindSignIn();

            // The quotes in the expected text make the name match as a whole JSON string value.
            Assert.Contains("\"Stud-A\"", toJson.Out<string>(0).Single());
        }

        [Fact]
        public void MemberTypesListWithLibraryTypesNamesEachTypeOnce()
        {
            RenraNex.Projects.RenraNexProject.OpenNew();
            var list = new RenraNex.GH.Assets.MemberTypes_ValueList();
            // Calls the list's non-public MenuHandler through reflection, with a menu item whose
            // text is "Include Library Types", as a menu click would; the null-forgiving operator
            // means a missing method fails with an exception here.
            list.GetType().GetMethod("MenuHandler", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!
                .Invoke(list, new object[] { new System.Windows.Forms.ToolStripMenuItem("Include Library Types"), EventArgs.Empty });

            // Names are sorted and compared as exactly three, so a type listed from both the
            // project and the library would make four and fail.
            Assert.Equal(new[] { "R350", "S350", "T350" }, list.ListItems.Select(i => i.Name).OrderBy(n => n));
        }

        [Fact]
        public void GenericStudMemberTypeTakesItsSizesAndSection()
        {
            var type = (StudMemberType)Stud350.Value;
            Assert.Equal("S350", type.Name);
            Assert.Equal(StudSection.C, type.Section);
            Assert.Equal(12.7, type.LipWidth);

            // Sizes match the S350 checked above, but input 5 is the section as text, and "X" is
            // not one the component can parse.
            var create = new CreateGenericStudMemberType_Component();
            create.Set(0, "S350");
            create.Set(1, 88.9);
            create.Set(2, 41.3);
            create.Set(3, 12.7);
            create.Set(4, 1.09);
            create.Set(5, "X");
            create.SolveBehindSignIn();
            // On the parse failure the component outputs nothing and reports an error that starts
            // with the quoted message.
            Assert.Empty(create.Out(0));
            Assert.Contains(create.Errors(), m => m.StartsWith("Unable to parse section type 'X'"));
        }

        [Fact]
        public void RectangleLinesMakeAPSubWithFourVerticesAndAFace()
        {
            var create = new CreatePSub_Component();
            // The four lines close a 3000 by 2400 rectangle, each starting where the last one
            // ends.
            create.Set(0, new LineCurve(new Point3d(0, 0, 0), new Point3d(3000, 0, 0)), new LineCurve(new Point3d(3000, 0, 0), new Point3d(3000, 2400, 0)),
                new LineCurve(new Point3d(3000, 2400, 0), new Point3d(0, 2400, 0)), new LineCurve(new Point3d(0, 2400, 0), new Point3d(0, 0, 0)));
            create.Set(1, Plane.WorldXY);
            create.SolveBehindSignIn();

            var deconstruct = new DeconstructPSub_Component();
            deconstruct.Set(0, create.Out(0).Single());
            deconstruct.SolveBehindSignIn();

            // Four corners are expected to give four items at output 0, and output 4 must not be
            // empty.
            Assert.Equal(4, deconstruct.Out(0).Count);
            Assert.NotEmpty(deconstruct.Out(4));
        }

        [Fact]
        public void ConcaveCornerOfAPSubOnTheYZPlaneExtendsAlongTheGivenDirection()
        {
            // An L on the YZ plane, whose X axis is world Y: its inner corner at y = z = 1000.
            var corners = new[] { (0, 0), (2000, 0), (2000, 1000), (1000, 1000), (1000, 2000), (0, 2000) }.Select(p => new Point3d(0, p.Item1, p.Item2)).ToList();
            var create = new CreatePSub_Component();
            // Index (i + 1) % 6 joins the last point back to the first, giving six edges; the cast
            // makes the array an object[] rather than a LineCurve[].
            create.Set(0, corners.Select((p, i) => (object)new LineCurve(p, corners[(i + 1) % corners.Count])).ToArray());
            // The X axis is world Y and the Y axis world Z, so the plane's normal is world X.
            create.Set(1, new Plane(Point3d.Origin, Vector3d.YAxis, Vector3d.ZAxis));
            create.SolveBehindSignIn();

            var extend = new ExtendConcaveEdges_Component();
            extend.Set(0, create.Out(0).Single());
            // Only the PSub and the direction, input 2, are given; input 1 is left unset.
            extend.Set(2, Vector3d.YAxis);
            extend.SolveBehindSignIn();

            // Along world Y, the corner's edge at z = 1000 is extended to the edge at y = 0.
            var edges = ((GH_PSub)extend.Out(0).Single()).Edges;
            // Rounding absorbs floating error; an edge from the corner at y 1000 to y 0 sums to
            // 1000 either way round, while the L's own edge at z 1000, from y 2000 to 1000, sums
            // to 3000 and doesn't match.
            Assert.Contains(edges, l => Math.Round(l.From.Z) == 1000 && Math.Round(l.To.Z) == 1000 && Math.Round(l.From.Y + l.To.Y) == 1000);
        }

        /// <summary>
        /// Builds a width by height rectangle PSub on world XY with one corner at the origin, and
        /// returns the component's single output goo so it can go straight into another component's
        /// input.
        /// </summary>
        internal static IGH_Goo WallPSub(double width, double height)
        {
            var create = new CreatePSub_Component();
            create.Set(0, new LineCurve(new Point3d(0, 0, 0), new Point3d(width, 0, 0)), new LineCurve(new Point3d(width, 0, 0), new Point3d(width, height, 0)),
                new LineCurve(new Point3d(width, height, 0), new Point3d(0, height, 0)), new LineCurve(new Point3d(0, height, 0), new Point3d(0, 0, 0)));
            create.Set(1, Plane.WorldXY);
            create.SolveBehindSignIn();
            return create.Out(0).Single();
        }

        [Fact]
        public void WallFillRecipeCarriesSpacingAndMemberSetup()
        {
            var setup = new CreateMemberSetup();
            // Only input 1, the member type, is set on the setup.
            setup.Set(1, Stud350);
            setup.SolveBehindSignIn();

            var wallFill = new WallFill_Component();
            // 600 is the spacing the recipe's strategy is expected to carry.
            wallFill.Set(0, 600.0);
            wallFill.Set(1, new Point3d(0, 0, 0));
            wallFill.Set(2, setup.Out(0).Single());
            wallFill.SolveBehindSignIn();

            var recipe = new CreateRecipe();
            recipe.Set(0, wallFill.Out(0).Single());
            recipe.Set(1, "R1");
            recipe.SolveBehindSignIn();

            // The recipe's output goo is unwrapped to read its name and strategies.
            var result = (Recipe)recipe.Out(0).Single().ScriptVariable();
            Assert.Equal("R1", result.Name);
            // Assert.Single checks that there is one strategy and returns it, and IsType checks
            // and casts it to WallFill.
            var fill = Assert.IsType<RenraNex.Regions.Strategies.Face.WallFill>(Assert.Single(result.Strategies));
            Assert.Equal(600, fill.Spacing);
            // The member setup holds its member type by id, so it is compared with the fixture
            // type's Id.
            Assert.Equal(Stud350.Value.Id, fill.MemberSetup.MemberTypeId);
        }

        [Fact]
        public void RegionFromTheLibraryRecipeIsFilledWithMembers()
        {
            var library = RenraNex.Projects.TypeLibrary.Instance;
            var region = new CreateRegion();
            // A 3000 by 2400 wall with the library's first recipe, the library's S350 type and the
            // name W1; input 3 is left unset.
            region.Set(0, WallPSub(3000, 2400));
            region.Set(1, new GH_Recipe(library.Recipes.First()));
            region.Set(2, new GH_MemberType(library.MemberTypes.First(t => t.Name == "S350")));
            region.Set(4, "W1");
            region.SolveBehindSignIn();

            var result = (Region)region.Out(0).Single().ScriptVariable();
            Assert.Equal("W1", result.Name);
            // One member on each of the four edges, and studs at the recipe's 600 spacing inside.
            Assert.Equal(8, result.Members.Count);
            // Keeps vertical members strictly between x 0 and 3000, which drops the edge members
            // at x 0 and x 3000.
            var studs = result.Members.Where(m => m.Axis.Start.X == m.Axis.End.X && m.Axis.Start.X > 0 && m.Axis.Start.X < 3000);
            // At 600 spacing that leaves studs at 600, 1200, 1800 and 2400, which with the four
            // edge members make the eight counted above.
            Assert.Equal(new[] { 600.0, 1200, 1800, 2400 }, studs.Select(m => m.Axis.Start.X).OrderBy(x => x));
        }

        [Fact]
        public void RegionWithoutARecipeTakesTheLibrarysFirst()
        {
            var region = new CreateRegion();
            // Only the PSub is given; the region's recipe is expected to match the library's first
            // by id.
            region.Set(0, WallPSub(3000, 2400));
            region.SolveBehindSignIn();

            var result = (Region)region.Out(0).Single().ScriptVariable();
            Assert.Equal(RenraNex.Projects.TypeLibrary.Instance.Recipes.First().Id, result.Recipe.Value.Id);
        }

        [Fact]
        public void RemoveMembersByLengthLeavesTheTwoStuds()
        {
            var length = new Length_Component();
            // Members from 0 to 1000 long match the condition.
            length.Set(0, new Interval(0, 1000));
            length.SolveBehindSignIn();

            var remove = new RemoveMembers_Component();
            remove.Set("Structure", new GH_Structure(Structure()));
            remove.Set("Member Condition", length.Out(0).Single());
            // Removing them should leave two members, each 2400 long to six places.
            remove.Solve();

            var result = (Structure)remove.Out("Structure").Single().ScriptVariable();
            Assert.Equal(2, result.Members.Count);
            Assert.All(result.Members, m => Assert.Equal(2400, m.Length, 6));
        }

        [Fact]
        public void AddPunchPutsOneOperationOnEachStudItCrosses()
        {
            var punch = new AddPunch_Component();
            punch.Set("Structure", new GH_Structure(Structure()));
            // A line at z 1200 from x -100 to 700, with operation type SERVICE.
            punch.Set("Intersector", new LineCurve(new Point3d(-100, 0, 1200), new Point3d(700, 0, 1200)));
            punch.Set("Operation Type", "SERVICE");
            punch.Solve();

            var result = (Structure)punch.Out("Structure").Single().ScriptVariable();
            // In the fixture's member order, one operation on each of the first two members and
            // none on the third.
            Assert.Equal(new[] { 1, 1, 0 }, result.Members.Select(m => m.Operations.Count));
            Assert.All(result.Members.SelectMany(m => m.Operations), o => Assert.Equal("SERVICE", o.Name));
        }

        [Fact]
        public void ExtensionDetailSplitsTheStudsAtThePlane()
        {
            var setup = new RenraNex.GH.Structures.Extenda.CreateExtendableDetailSetup_Component();
            var extendable = new GH_ConnectionType(RenraNex.Projects.TypeLibrary.Instance.ConnectionTypes.First(t => t.Name == "Stud Extendable"));
            setup.Set(0, extendable);
            setup.Set(1, Stud350);
            // A plane at z 1200 with its normal along Z.
            setup.Set(2, new Plane(new Point3d(0, 0, 1200), Vector3d.ZAxis));
            setup.SolveBehindSignIn();

            var add = new RenraNex.GH.Structures.Extenda.AddExtensionDetail_Component();
            add.Set("Structure", new GH_Structure(Structure("S1", extendable)));
            add.Set(1, setup.Out(0).Single());
            add.Solve();

            var result = (Structure)add.Out("Structure").Single().ScriptVariable();
            // These are the lengths that two 2400 members give when each is split at the plane
            // into two 1200 pieces, with a 600 member left whole.
            Assert.Equal(new[] { 600.0, 1200, 1200, 1200, 1200 }, result.Members.Select(m => Math.Round(m.Length, 6)).OrderBy(l => l));
        }

        [Fact]
        public void SortedNamingGivesPrefixedNamesAlongX()
        {
            var members = MemberStructureJobTests.Members();
            var structure = FramedStructure(members);

            var setup = new SortedNamingSchemeSetup_Component();
            setup.Set(1, "W");
            // Prefix W, sorted along the X direction.
            setup.Set(2, new Vector3d(1, 0, 0));
            setup.SolveBehindSignIn();

            var apply = new ApplyNamingScheme_Component();
            apply.Set("Structure", structure.Out(0).Single());
            apply.Set("Naming Setups", setup.Out(0).Single());
            apply.Solve();

            var names = ((Structure)apply.Out("Structure").Single().ScriptVariable()).Members.Select(m => m.Name).ToList();
            Assert.Equal(new[] { "W1", "W2", "W3" }, names.OrderBy(n => n));
            // names[0] is the name of the first fixture member, so the test also pins which member
            // sorts first along X.
            Assert.Equal("W1", names[0]);
        }

        // The members in one frame on the XZ plane, made into a structure of S350 studs.
        static CreateStructure_Component FramedStructure(List<GH_Member> members)
        {
            var frame = new CreateFrame_Component();
            frame.Set(0, "F1");
            // The frame holds the members by their ids, and its whole output list goes into input
            // 4 of the structure.
            frame.Set(1, members.Select(m => (object)m.Value.Id).ToArray());
            frame.Set(2, new Plane(Point3d.Origin, Vector3d.XAxis, Vector3d.ZAxis));
            frame.SolveBehindSignIn();
            var structure = new CreateStructure_Component();
            structure.Set(0, members.ToArray());
            structure.Set(2, Stud350);
            structure.Set(4, frame.Out(0).ToArray());
            structure.SolveBehindSignIn();
            return structure;
        }

        [Fact]
        public void StandardNamingWithAVerticalCutoffOfOneNamesTheStudsAsHorizontals()
        {
            var members = MemberStructureJobTests.Members();
            var structure = FramedStructure(members);

            var naming = new RenraNex.GH.Obsolete.ApplyStandardNaming_Component_OBSOLETE();
            naming.Set(0, structure.Out(0).Single());
            // Input 2 is the vertical cutoff of the test name, set to 1.
            naming.Set(2, 1.0);
            naming.SolveBehindSignIn();

            // No dot product with the frame's vertical exceeds 1, so the studs are named with the track, along X
            // (the default 0.5 names the track 1 and the studs after it).
            var named = ((Structure)naming.Out(0).Single().ScriptVariable()).Members;
            // Names are looked up by id in fixture order, so 1, 3, 2 belongs to each member and is
            // not a sorted list.
            Assert.Equal(new[] { "1", "3", "2" }, members.Select(m => named[m.Value.Id].Name));
        }

        [Fact]
        public void MemberTreeScheduleCountsLikeMembers()
        {
            var tree = new CreateMemberTree_Component();
            tree.Set(0, new GH_Structure(Structure()));
            // A single GroupByMemberType operation.
            tree.Set(1, "GroupByMemberType");
            tree.SolveBehindSignIn();

            var schedule = new MemberTreeSchedule_Component();
            schedule.Set(0, tree.Out(0).Single());
            schedule.SolveBehindSignIn();

            var csv = (CSV)schedule.Out(0).Single().ScriptVariable();
            var rows = csv.Rows.Select(r => r.ToString()).ToList();
            // S350 rows are expected to end in counts 2 and 1, which fits the two 2400 members in
            // one row and the other member in another.
            Assert.Contains(rows, r => r.StartsWith("S350,") && r.EndsWith(",2"));
            Assert.Contains(rows, r => r.StartsWith("S350,") && r.EndsWith(",1"));
        }

        [Fact]
        public void FilterMembersAlignedWithZKeepsTheTwoStuds()
        {
            var aligned = new IsAlignedWithDirection_Component();
            // The condition takes the direction (0, 0, 1).
            aligned.Set(0, new Vector3d(0, 0, 1));
            aligned.SolveBehindSignIn();

            var filter = new Structures.Utility.FilterMembers_Component();
            filter.Set(0, new GH_Structure(Structure()));
            filter.Set(1, aligned.Out(0).Single());
            filter.SolveBehindSignIn();

            // Two members are expected to pass the filter.
            Assert.Equal(2, filter.Out(0).Count);
        }

        [Fact]
        public void AddedAttributeIsReadBack()
        {
            var add = new AddAttribute_Component();
            add.Set("RenraNex Object", MemberStructureJobTests.Members()[0]);
            // Key and value are plain strings.
            add.Set("Key", "phase");
            add.Set("Value", "1");
            add.Solve();

            var get = new GetAttribute_Component();
            // The changed object from AddAttribute is read, not the original member.
            get.Set(0, add.Out("RenraNex Object").Single());
            get.Set(1, "phase");
            get.SolveBehindSignIn();

            Assert.Equal("1", get.Out<string>(0).Single());
        }

        [Fact]
        public void SameNamedMembersOfTwoLengthsFailTheFabCheck()
        {
            var sameName = new SameNameFabCheck_Component();
            // The fab check component is solved with no inputs set.
            sameName.SolveBehindSignIn();

            var run = new RunHealthCheck_Component();
            run.Set(0, new GH_Structure(Structure()));
            run.Set(1, sameName.Out(0).Single());
            run.SolveBehindSignIn();

            // Output 0 is expected false, and output 2 is expected to hold three items.
            Assert.False(run.Out<bool>(0).Single());
            Assert.Equal(3, run.Out(2).Count);
        }

        [Fact]
        public void UnknownTreeOpsAreSkippedWithAWarning()
        {
            var tree = new CreateMemberTree_Component();
            tree.Set(0, new GH_Structure(Structure()));
            // The unknown operation comes first; it is skipped with a warning and
            // GroupByMemberType still runs.
            tree.Set(1, "GroupByColour", "GroupByMemberType");
            tree.SolveBehindSignIn();

            Assert.Contains("Operation 'GroupByColour' not recognized.", tree.RuntimeMessages(GH_RuntimeMessageLevel.Warning));
            // The tree is enumerated as members, and all three must still be in it.
            Assert.Equal(3, ((STUDIO.Core.DataStructures.Trees.Tree<Member>)tree.Out(0).Single().ScriptVariable()).Count());
        }

        [Fact]
        public void KittingKeepsEveryMemberOfTheTree()
        {
            var tree = new CreateMemberTree_Component();
            tree.Set(0, new GH_Structure(Structure()));
            // No operations are given.
            tree.SolveBehindSignIn();

            var kitting = new RenraNex.GH.IO.Kits.ApplyKitting_Component();
            kitting.Set(0, tree.Out(0).Single());
            kitting.SolveBehindSignIn();

            var before = (STUDIO.Core.DataStructures.Trees.Tree<Member>)tree.Out(0).Single().ScriptVariable();
            var kits = (STUDIO.Core.DataStructures.Trees.Tree<Member>)kitting.Out(0).Single().ScriptVariable();
            Assert.Empty(kitting.Errors());
            // Sorted ids are compared, so kitting may regroup the tree but must not add or drop a
            // member.
            Assert.Equal(before.Select(m => m.Id).OrderBy(id => id), kits.Select(m => m.Id).OrderBy(id => id));
        }

        [Fact]
        public void MembersWithoutAMachineAreSkippedByTheExport()
        {
            var tree = new CreateMemberTree_Component();
            tree.Set(0, new GH_Structure(Structure()));
            tree.SolveBehindSignIn();

            // A folder named with a new Guid under the temp path, so files from other runs can't
            // make the last assertion fail.
            string folder = Path.Combine(Path.GetTempPath(), "renranex-fab-" + Guid.NewGuid().ToString("N"));
            var export = new ExportStructure_Component();
            export.Set(0, tree.Out(0).Single());
            export.Set(1, folder);
            // Input 5 is a name pattern and input 6 is set true.
            export.Set(5, "{Structure}_{Machine}");
            export.Set(6, true);
            export.SolveBehindSignIn();

            Assert.Empty(export.Errors());
            Assert.Empty(export.Out(0));
            // Exists is checked first, so EnumerateFiles, which throws on a missing folder, runs
            // only when the folder is there.
            Assert.False(Directory.Exists(folder) && Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).Any());
        }

        [Fact]
        public void LabelAtAnExplicitPointIsDrawnInTheWallView()
        {
            var point = new RenraNex.GH.Drawing.Points.Generic.Explicit3d_Component();
            // The label point is (300, 0, 1200).
            point.Set(0, new Point3d(300, 0, 1200));
            point.SolveBehindSignIn();

            var label = new RenraNex.GH.Drawing.Generic.Label_Component();
            label.Set(0, point.Out(0).Single());
            label.Set(1, "W1");
            label.SolveBehindSignIn();

            var draw = new Draw_Component();
            draw.Set(0, new GH_Member(Structure().Members.First()));
            draw.Set(1, label.Out(0).Single());
            // The view plane is XZ, so the world point (300, 0, 1200) lands at (300, 1200): world
            // X gives plane X and world Z gives plane Y.
            draw.Set(2, new Plane(Point3d.Origin, Vector3d.XAxis, Vector3d.ZAxis));
            draw.SolveBehindSignIn();

            var drawing = (STUDIO.Core.Drawings.Drawing)draw.Out(0).Single().ScriptVariable();
            // There must be one drawing element with one geometry item, and that item must be a
            // Text2d.
            var text = Assert.IsType<STUDIO.Core.Geometry.Text2d>(Assert.Single(Assert.Single(drawing.Elements).Geometry));
            Assert.Equal("W1", text.Content);
            Assert.Equal(300, text.Frame.Origin.X, 6);
            Assert.Equal(1200, text.Frame.Origin.Y, 6);
        }
    }
}
