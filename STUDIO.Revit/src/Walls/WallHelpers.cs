/*
 * Reorders the walls joined at each end of a wall so the longest comes first, then applies one
 * join type to both ends, all inside its own transaction. UpdateWallJoins reads the elements at
 * each join, passes them through SortByCurveLength and writes them back before setting the join
 * type.
 */
using Autodesk.Revit.DB;
using STUDIO.Revit.FailureHelpers;
using System.Collections.Generic;
using System.Linq;

namespace STUDIO.Revit.Walls
{
    public static class WallHelpers
    {
        public static void Execute(Document doc, Wall wall, JoinType joinType)
        {
            UpdateWallJoins(doc, wall, joinType);
        }

        public static void UpdateWallJoins(Document doc, Element element, JoinType joinType)
        {
            using (Transaction t = new Transaction(doc, "Wall Join Change"))
            {
                t.Start();

                // Failures raised on commit go through the SuppressJoinFailures preprocessor
                // installed here.
                FailureHandlingOptions failOpt = t.GetFailureHandlingOptions();
                failOpt.SetFailuresPreprocessor(new SuppressJoinFailures());
                t.SetFailureHandlingOptions(failOpt);

                LocationCurve wallLocation = element.Location as LocationCurve;

                // Index 0 is the start of the location curve and 1 is its end.
                ElementArray wallsAtStart = wallLocation.get_ElementsAtJoin(0);
                ElementArray wallsAtEnd = wallLocation.get_ElementsAtJoin(1);

                // An end with no joined elements is left untouched, including its join type.
                if (wallsAtStart.Size > 0)
                {
                    ElementArray newStart = STUDIO.Revit.Walls.WallHelpers.SortByCurveLength(wallsAtStart);

                    wallLocation.set_ElementsAtJoin(0, newStart);
                    wallLocation.set_JoinType(0, joinType);
                }

                if (wallsAtEnd.Size > 0)
                {
                    ElementArray newEnd = STUDIO.Revit.Walls.WallHelpers.SortByCurveLength(wallsAtEnd);

                    wallLocation.set_ElementsAtJoin(1, newEnd);
                    wallLocation.set_JoinType(1, joinType);
                }

                t.Commit();
            }
        }

        public static ElementArray SortByCurveLength(ElementArray elementArray)
        {
            List<Element> elements = new List<Element>();
            ElementArray newElementArray = new ElementArray();

            foreach (Element el in elementArray)
            {
                elements.Add(el);
            }

            // Elements without a LocationCurve are dropped; the rest are ordered longest first, so
            // walls of length 3, 10 and 5 come back as 10, 5, 3.
            List<Element> sortedByCurvelength = elements.Where(e => e.Location is LocationCurve).OrderByDescending(e => (e.Location as LocationCurve).Curve.Length).ToList();

            for (int i = 0; i < sortedByCurvelength.Count; i++)
            {
                newElementArray.Append(sortedByCurvelength[i]);
            }

            return newElementArray;
        }
    }
}
