// One test a Revit job, through the components as Grasshopper solves them.
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNex.Revit.GH;
using RenraNex.Revit.GH.Components;
using RenraNex.Revit.GH.Params;
using RenraNex.Revit.GH.Walls;
using Xunit;
using S = STUDIO.Core.Geometry;

namespace RenraNex.Revit.Tests
{
    public class RevitJobTests
    {
        [Fact]
        public void GetFramingDataFromElement_GivesSurfacePlaneAndDepthPerLayerOfABasicWall()
        {
            var doc = new Document();
            // The wall is 12 long and 9 high, with layers 0.25 and 0.5, for a total thickness of
            // 0.75.
            var wall = RevitModel.WallWithLayers(doc, 12, 9, 0.25, 0.5);
            var gh = new GH_Document();
            var component = new GetFramingDataFromElement();
            gh.AddObject(component, false);
            RevitModel.Set(gh, component, "Element", new GH_Element(wall));

            gh.NewSolution(false);

            Assert.Empty(component.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            var surfaces = RevitModel.Output(component, "Surface");
            var planes = RevitModel.Output(component, "Plane").Select(g => (global::Rhino.Geometry.Plane)g.ScriptVariable()).ToList();
            // Outputs arrive as goo, and ScriptVariable unwraps them to Rhino planes and doubles.
            var depths = RevitModel.Output(component, "Framing Depth").Select(g => (double)g.ScriptVariable()).ToList();
            Assert.Equal(2, surfaces.Count);
            // One depth per layer, in layer order, equal to the layer widths.
            Assert.Equal(new[] { 0.25, 0.5 }, depths);
            // Layer mid planes, from the exterior (+Y) side inwards: 0.375 - 0.125 and 0.375 - 0.5 off the centre line.
            Assert.Equal(0.25, planes[0].Origin.Y, 9);
            Assert.Equal(-0.125, planes[1].Origin.Y, 9);
            // Every plane's normal points along -Y, from the exterior side inwards.
            Assert.All(planes, p => Assert.Equal(-1, p.ZAxis.Y, 9));
            Assert.All(surfaces, s => Assert.True(s.IsValid));
            // A document that is not modifiable after the solve means no transaction was left
            // open.
            Assert.False(doc.IsModifiable);
        }

        [Fact]
        public void GetFramingPSubFromElement_GivesOneSubdivisionPerLayerOfAFloor()
        {
            var doc = new Document();
            // Assigned inside the Modify lambda; null! only satisfies definite assignment.
            Floor floor = null!;
            RevitModel.Modify(doc, () =>
            {
                var type = (FloorType)RevitModel.First<FloorType>(doc).Duplicate("Two layers");
                // A floor type with two structural layers, 0.2 and 0.6 thick.
                type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new[]
                {
                    new CompoundStructureLayer(0.2, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId),
                    new CompoundStructureLayer(0.6, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId),
                }));
                var p = new[] { XYZ.Zero, new XYZ(8, 0, 0), new XYZ(8, 5, 0), new XYZ(0, 5, 0) };
                // Builds an 8 by 5 rectangle; (i + 1) % 4 joins the last corner back to the first.
                var loop = CurveLoop.Create(Enumerable.Range(0, 4).Select(i => (Curve)Line.CreateBound(p[i], p[(i + 1) % 4])).ToList());
                floor = Floor.Create(doc, new[] { loop }, type.Id, RevitModel.First<Level>(doc).Id);
            });
            var gh = new GH_Document();
            var component = new GetFramingPSubFromElement();
            gh.AddObject(component, false);
            RevitModel.Set(gh, component, "Element", new GH_Element(floor));

            gh.NewSolution(false);

            Assert.Empty(component.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            var psubs = RevitModel.Output(component, "PSub");
            // One PSub per floor layer, so two.
            Assert.Equal(2, psubs.Count);
            Assert.All(psubs, g => Assert.IsType<STUDIO.Core.Geometry.Subdivision.PSub>(g.ScriptVariable()));
        }

        [Fact]
        public void AddStructureToRevit_PlacesOneFramingInstancePerAxisSegment_WithTheMemberTypesSymbol()
        {
            RevitModel.LoadPlugIn();
            var doc = new Document();
            RhinoInside.Revit.Revit.ActiveDBDocument = doc;
            var type = RevitModel.StudType();
            // The first member is a single line, and the second is a three-point polyline with two
            // segments. That gives 3 segments, so 3 instances.
            var structure = RevitModel.Structure(type,
                new[] { new S.Point3d(0, 0, 0), new S.Point3d(10, 0, 0) },
                new[] { new S.Point3d(0, 0, 0), new S.Point3d(0, 0, 8), new S.Point3d(10, 0, 8) });
            var gh = new GH_Document();
            var component = new AddStructureToRevit();
            gh.AddObject(component, false);
            RevitModel.Set(gh, component, "Structure", new GH_Structure(structure));
            // Run true triggers placement; the next test omits it.
            RevitModel.Set(gh, component, "Run", true);

            gh.NewSolution(false);

            Assert.Empty(component.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            var instances = RevitModel.All<FamilyInstance>(doc);
            Assert.Equal(3, instances.Count);
            // The Elements output lists the placed instances in the same order the document
            // returns them.
            Assert.Equal(instances.Select(i => i.Id), RevitModel.Output(component, "Elements").Select(g => ((GH_Element)g).Value.Id));
            var symbol = Assert.Single(instances.Select(i => i.Symbol).Distinct());
            Assert.Equal(type.Name, symbol.Name);
            Assert.Equal("SF_StudMember", symbol.Family.Name);
            Assert.True(symbol.IsActive);
            Assert.Equal(type.Id.ToString(), symbol.LookupParameter("SF_MemberType_Id").AsString());
            Assert.Equal(type.Width, symbol.LookupParameter("SF_Width").AsDouble(), 9);
            Assert.Equal(1, symbol.LookupParameter("SF_C_Visible").AsInteger());
            var members = structure.Members.ToList();
            // The second member's Id appears twice, once for each of its two segments.
            Assert.Equal(new[] { members[0].Id, members[1].Id, members[1].Id }.Select(id => id.ToString()),
                instances.Select(i => i.LookupParameter("SF_Member_Id").AsString()));
            // The single frame from RevitModel.Structure holds both members, so every instance
            // carries the same structure and assembly names.
            Assert.All(instances, i =>
            {
                Assert.Equal(StructuralType.Beam, i.StructuralType);
                Assert.Equal("S1", i.LookupParameter("SF_Structure_Name").AsString());
                Assert.Equal("F", i.LookupParameter("SF_Assembly_Name").AsString());
            });
            // instances[2] is the polyline's second segment, from (0,0,8) to (10,0,8).
            var second = (Line)((LocationCurve)instances[2].Location).Curve;
            Assert.Equal(8, second.GetEndPoint(0).Z, 9);
            Assert.Equal(10, second.GetEndPoint(1).X, 9);
            // No transaction is left open after the solve.
            Assert.False(doc.IsModifiable);
        }

        [Fact]
        public void AddStructureToRevit_WithoutRun_LeavesTheDocumentAlone()
        {
            RevitModel.LoadPlugIn();
            var doc = new Document();
            RhinoInside.Revit.Revit.ActiveDBDocument = doc;
            var structure = RevitModel.Structure(RevitModel.StudType(), new[] { new S.Point3d(0, 0, 0), new S.Point3d(10, 0, 0) });
            var gh = new GH_Document();
            var component = new AddStructureToRevit();
            gh.AddObject(component, false);
            RevitModel.Set(gh, component, "Structure", new GH_Structure(structure));

            gh.NewSolution(false);

            // Without Run, nothing is placed and not even the family is loaded.
            Assert.Empty(RevitModel.All<FamilyInstance>(doc));
            Assert.Empty(RevitModel.All<Family>(doc));
        }

        [Fact]
        public void UpdateJoins_ReappliesAbutAtTheWallsJoinedEnds()
        {
            var doc = new Document();
            RhinoInside.Revit.Revit.ActiveDBDocument = doc;
            Wall main = null!;
            RevitModel.Modify(doc, () =>
            {
                var type = RevitModel.First<WallType>(doc);
                var level = RevitModel.First<Level>(doc);
                // The second wall starts at main's end point, so main's end 1 is joined. Setting
                // that end to Miter makes the component's reset to Abut observable.
                main = Wall.Create(doc, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), type.Id, level.Id, 9, 0, false, false);
                Wall.Create(doc, Line.CreateBound(new XYZ(10, 0, 0), new XYZ(10, 6, 0)), type.Id, level.Id, 9, 0, false, false);
                ((LocationCurve)main.Location).set_JoinType(1, JoinType.Miter);
            });
            var gh = new GH_Document();
            var component = new UpdateWallJoins();
            gh.AddObject(component, false);
            RevitModel.Set(gh, component, "Wall", new GH_Wall(main));

            gh.NewSolution(false);

            Assert.Empty(component.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            // End 1 is back to Abut after the solve.
            Assert.Equal(JoinType.Abut, ((LocationCurve)main.Location).get_JoinType(1));
            Assert.False(doc.IsModifiable);
        }

        [Fact]
        public void UpdateJoins_WithoutAnOpenRevitDocument_ReportsTheError()
        {
            // The wall exists in a document, but no active document is set, so the component must
            // report the error.
            RhinoInside.Revit.Revit.ActiveDBDocument = null;
            var doc = new Document();
            var wall = RevitModel.WallWithLayers(doc, 10, 9, 0.5);
            var gh = new GH_Document();
            var component = new UpdateWallJoins();
            gh.AddObject(component, false);
            RevitModel.Set(gh, component, "Wall", new GH_Wall(wall));

            gh.NewSolution(false);

            Assert.Contains("No active Revit document (are you running inside Revit?)", component.RuntimeMessages(GH_RuntimeMessageLevel.Error));
        }
    }
}
