/*
 * Builds walls and floors with chosen compound structures, runs ExtractElementStructure through a
 * TransactionSession's Peek, and checks the one setup it returns: the layer it picks, that layer's
 * width, a plane through the layer's middle, and a four-edge outline in the subdivision. Each
 * element is created and committed in its own transaction first, so Peek works on a document that
 * already holds it. The wall test also counts walls before and after the session to show that the
 * extraction leaves the document unchanged.
 */
using System.Linq;
using Autodesk.Revit.DB;
using STUDIO.Revit.ElementUtilities.StructureExtraction;
using STUDIO.Revit.Transactions;
using Xunit;

namespace STUDIO.Revit.Tests
{
    public class ExtractElementStructureTests
    {
        /// <summary>
        /// First throws when the document has no element of the class, so these tests need a new
        /// document to already hold a wall type, a floor type and a level.
        /// </summary>
        private static T First<T>(Document doc) where T : Element => new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>().First();

        private static T TypeWithLayers<T>(Document doc, params CompoundStructureLayer[] layers) where T : HostObjAttributes
        {
            // The copy is what gets the test layers, so the existing type is left alone; both
            // callers run this inside a started transaction.
            var type = (T)First<T>(doc).Duplicate("Test");
            // The layers keep the order they are passed in, so the index checked later counts from
            // the first layer listed.
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(layers));
            return type;
        }

        /// <summary>
        /// No material is assigned, so only the width and the function of each layer decide what
        /// the extraction picks.
        /// </summary>
        private static CompoundStructureLayer Layer(double width, MaterialFunctionAssignment function) =>
            new CompoundStructureLayer(width, function, ElementId.InvalidElementId);

        [Fact]
        public void Wall_GivesOneSetupPerStructuralLayer_InTheLayersMidPlane_WithoutChangingTheDocument()
        {
            var doc = new Document();
            Wall wall;
            using (var t = new Transaction(doc, "Wall"))
            {
                t.Start();
                // Only the 0.5 layer has the Structure function, so it gives the single setup, at
                // index 1.
                var type = TypeWithLayers<WallType>(doc,
                    Layer(0.1, MaterialFunctionAssignment.Finish1),
                    Layer(0.5, MaterialFunctionAssignment.Structure),
                    Layer(0.2, MaterialFunctionAssignment.Insulation));
                // The arguments are height 8, base offset 1, not flipped and not structural; the
                // offset is why the origin's Z is 1.
                wall = Wall.Create(doc, Line.CreateBound(new XYZ(0, 0, 0), new XYZ(10, 0, 0)), type.Id, First<Level>(doc).Id, 8, 1, false, false);
                t.Commit();
            }

            // The count is taken before the session so it can be compared after the session is
            // disposed.
            var count = new FilteredElementCollector(doc).OfClass(typeof(Wall)).Count();
            using (var session = new TransactionSession(doc, "Get Framing Data"))
            {
                var setups = session.Peek(new ExtractElementStructure(wall));

                var s = Assert.Single(setups);
                Assert.Equal(1, s.LayerIndex);
                Assert.Equal(0.5, s.LayerWidth, 9);
                // Exterior is +Y for a wall drawn along +X; the layer's middle is 0.35 from the exterior face,
                // 0.05 outside the centre line. The base sits at the level plus the 1 ft base offset.
                Assert.Equal(0, s.Plane.Origin.X, 9);
                // The wall is 0.8 thick, so its exterior face is at y = 0.4; 0.1 of finish plus
                // half of 0.5 gives 0.35, and 0.4 - 0.35 = 0.05.
                Assert.Equal(0.05, s.Plane.Origin.Y, 9);
                Assert.Equal(1, s.Plane.Origin.Z, 9);
                // The plane's X runs along the wall's line (+X) and its Y points up.
                Assert.Equal(1, s.Plane.X.X, 9);
                Assert.Equal(1, s.Plane.Y.Z, 9);
                // The 10 by 8 wall face gives a rectangle of four edges.
                Assert.Equal(4, s.Psub.GetEdges().Count());
            }

            Assert.Equal(count, new FilteredElementCollector(doc).OfClass(typeof(Wall)).Count());
        }

        [Fact]
        public void Floor_LayersGoDownFromTheTop_AndTheStructuralIndexWins()
        {
            var doc = new Document();
            Floor floor;
            using (var t = new Transaction(doc, "Floor"))
            {
                t.Start();
                var type = TypeWithLayers<FloorType>(doc,
                    Layer(0.1, MaterialFunctionAssignment.Finish1),
                    Layer(0.8, MaterialFunctionAssignment.Substrate),
                    Layer(0.4, MaterialFunctionAssignment.Structure));
                var structure = type.GetCompoundStructure();
                // This index points at the 0.8 Substrate layer rather than the 0.4 Structure
                // layer; the assertions below expect width 0.8, so the index decides over the
                // layer function.
                structure.StructuralMaterialIndex = 1;
                type.SetCompoundStructure(structure);
                var p = new[] { new XYZ(0, 0, 0), new XYZ(6, 0, 0), new XYZ(6, 4, 0), new XYZ(0, 4, 0) };
                var loop = CurveLoop.Create(Enumerable.Range(0, 4).Select(i => (Curve)Line.CreateBound(p[i], p[(i + 1) % 4])).ToList());
                floor = Floor.Create(doc, new[] { loop }, type.Id, First<Level>(doc).Id);
                t.Commit();
            }

            using (var session = new TransactionSession(doc, "Get Framing Data"))
            {
                // Every layer of this floor gets the same answer: the 0.8 layer is chosen.
                var s = Assert.Single(session.Peek(new ExtractElementStructure(floor)));
                Assert.Equal(1, s.LayerIndex);
                Assert.Equal(0.8, s.LayerWidth, 9);
                // Layers are measured down from the top at the level's height 0: 0.1 of finish
                // plus half of 0.8 puts the middle at -0.5.
                Assert.Equal(-0.5, s.Plane.Origin.Z, 9);
                // The plane's normal points straight up for a floor.
                Assert.Equal(1, s.Plane.Z.Z, 9);
                Assert.Equal(4, s.Psub.GetEdges().Count());
            }
        }
    }
}
