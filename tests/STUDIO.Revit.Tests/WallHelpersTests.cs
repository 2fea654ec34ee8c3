/*
 * Lays out walls in a new Revit document and checks how WallHelpers.Execute reorders and retypes
 * the joins at each end of one main wall. Each test commits its walls before calling Execute, then
 * reads the main wall's LocationCurve, where end 0 is the start and end 1 is the end.
 */
using System.Linq;
using Autodesk.Revit.DB;
using STUDIO.Revit.Walls;
using Xunit;

namespace STUDIO.Revit.Tests
{
    public class WallHelpersTests
    {
        /// <summary>
        /// Takes the first wall type and level found, so First throws on a document with neither;
        /// walls are 10 high, unflipped and non-structural, on a line at Z 0.
        /// </summary>
        private static Wall AddWall(Document doc, double x0, double y0, double x1, double y1)
        {
            var type = new FilteredElementCollector(doc).OfClass(typeof(WallType)).First();
            var level = new FilteredElementCollector(doc).OfClass(typeof(Level)).First();
            return Wall.Create(doc, Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0)), type.Id, level.Id, 10, 0, false, false);
        }

        /// <summary>
        /// ElementArray is non-generic, hence the Cast before Select.
        /// </summary>
        private static string[] Names(LocationCurve lc, int end) => lc.get_ElementsAtJoin(end).Cast<Element>().Select(e => e.Name).ToArray();

        [Fact]
        public void Execute_OrdersEachEndsNeighboursLongestFirst_AndSetsTheJoinType()
        {
            var doc = new Document();
            Wall main;
            using (var t = new Transaction(doc, "Walls"))
            {
                t.Start();
                main = AddWall(doc, 0, 0, 10, 0);            // length 10
                AddWall(doc, 0, 0, 0, 3).Name = "start-3";
                // Start neighbours of length 3 and 12, end neighbours of length 4 and 8, and the
                // main wall's own 10 give longest-first orders of 12, 10, 3 at the start and 10,
                // 8, 4 at the end.
                AddWall(doc, 0, 0, 0, -12).Name = "start-12";
                AddWall(doc, 10, 0, 10, 4).Name = "end-4";
                AddWall(doc, 10, 0, 10, -8).Name = "end-8";
                main.Name = "main-10";
                var lc = (LocationCurve)main.Location;
                lc.set_JoinType(0, JoinType.Miter);
                lc.set_JoinType(1, JoinType.Miter);
                t.Commit();
            }

            var location = (LocationCurve)main.Location;
            // This start order is not by length, so the later check shows that Execute reorders
            // it.
            Assert.Equal(new[] { "main-10", "start-3", "start-12" }, Names(location, 0));

            WallHelpers.Execute(doc, main, JoinType.Abut);

            // Execute must leave no transaction open.
            Assert.False(doc.IsModifiable);
            Assert.Equal(new[] { "start-12", "main-10", "start-3" }, Names(location, 0));
            Assert.Equal(new[] { "main-10", "end-8", "end-4" }, Names(location, 1));
            Assert.Equal(JoinType.Abut, location.get_JoinType(0));
            Assert.Equal(JoinType.Abut, location.get_JoinType(1));
        }

        [Fact]
        public void Execute_LeavesAnEndWithoutNeighboursAlone()
        {
            var doc = new Document();
            Wall main;
            using (var t = new Transaction(doc, "Walls"))
            {
                t.Start();
                main = AddWall(doc, 0, 0, 10, 0);
                // Only the far end gets a neighbour; the start's Miter must survive to show that
                // Execute leaves an empty end alone.
                AddWall(doc, 10, 0, 10, 5);
                ((LocationCurve)main.Location).set_JoinType(0, JoinType.Miter);
                t.Commit();
            }

            WallHelpers.Execute(doc, main, JoinType.SquareOff);

            var location = (LocationCurve)main.Location;
            Assert.Equal(0, location.get_ElementsAtJoin(0).Size);
            Assert.Equal(JoinType.Miter, location.get_JoinType(0));
            Assert.Equal(JoinType.SquareOff, location.get_JoinType(1));
        }
    }
}
