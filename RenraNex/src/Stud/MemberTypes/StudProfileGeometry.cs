/*
 * Builds open cross-section polylines in the XY plane, centred on X = 0 with the base on Y = 0 and
 * the walls rising in +Y. CreateStudProfile picks the C, R or U shape from a member type's section
 * and drops consecutive duplicate points. CreateMachineProfile uses the machine's own dimensions
 * and draws only C or U shapes.
 */
using RenraNex.Stud.Machines;
using STUDIO.Core.Geometry;
using System.Collections.Generic;

namespace RenraNex.Stud.MemberTypes
{
    public static class StudProfileGeometry
    {
        /// <summary>
        /// A U section's lips extend its overall height by the lip width.
        /// </summary>
        public static double GetMachineProfileOverallHeight(StudMachine machine, StudSection section)
        {
            return section == StudSection.U ? machine.Height + machine.LipWidth : machine.Height;
        }

        public static Polyline CreateStudProfile(StudMemberType type)
        {
            Polyline profile;
            switch (type.Section)
            {
                case StudSection.U:
                    profile = CreateUProfile(type.Width, type.Height, type.LipWidth);
                    break;
                case StudSection.R:
                    profile = CreateRProfile(type.Width, type.Height, type.LipWidth);
                    break;
                case StudSection.C:
                // Any section other than U and R falls back to the C shape.
                default:
                    profile = CreateCProfile(type.Width, type.Height, type.LipWidth);
                    break;
            }

            return RemoveZeroLengthSegments(profile);
        }

        public static Polyline CreateMachineProfile(StudMachine machine, StudSection section)
        {
            if (section == StudSection.U)
            {
                return CreateUProfile(machine.Width, GetMachineProfileOverallHeight(machine, section), machine.LipWidth);
            }

            // R sections are drawn as C here.
            return CreateCProfile(machine.Width, machine.Height, machine.LipWidth);

        }

        public static Polyline CreateRProfile(StudMemberType type)
        {
            return CreateRProfile(type.Width, type.Height, type.LipWidth);
        }

        /// <summary>
        /// Ten points form two lips, two walls and a base with a raised middle; walls sit at 95% of
        /// half-width and the top at 95% of height. Width 4, height 2 and lip 0.5 give (−1.4,1.9),
        /// (−1.9,1.9), (−1.9,0.1), (−1.33,0.1), (−1.14,0.2), (1.14,0.2), (1.33,0.1), (1.9,0.1),
        /// (1.9,1.9), (1.4,1.9).
        /// </summary>
        private static Polyline CreateRProfile(double width, double height, double lipWidth)
        {
            const double radiusDims = 0.95;
            var radius = radiusDims * width / 2;
            var rx = Vector3d.WorldX * radius;
            var lipVectorX = rx - Vector3d.WorldX * lipWidth;
            var rightCurveStart = rx - Vector3d.WorldX * radius * 0.4;
            var rightCurveEnd = rx - Vector3d.WorldX * radius * 0.3;
            var lx = -1 * rx;
            var lipVectorLeft = -1 * lipVectorX;
            var leftCurveStart = -1 * rightCurveStart;
            var leftCurveEnd = -1 * rightCurveEnd;
            var topRight = Vector3d.WorldY * radiusDims * height;
            var bottomRight = Vector3d.WorldY * height * (1 - radiusDims);
            var topLeft = Vector3d.WorldY * height * 0.1;

            var points = new List<Point3d>(10)
            {
                (topRight + lipVectorLeft),
                (topRight + lx),
                (bottomRight + lx),
                (bottomRight + leftCurveEnd),
                (topLeft + leftCurveStart),
                (topLeft + rightCurveStart),
                (bottomRight + rightCurveEnd),
                (bottomRight + rx),
                (topRight + rx),
                (topRight + lipVectorX)
            };
            return new Polyline(points);
        }

        /// <summary>
        /// Starts at the left lip tip. Width 4, height 2 and lip 0.5 give (−1.5,2), (−2,2), (−2,0),
        /// (2,0), (2,2), (1.5,2), so the lips point inward along X.
        /// </summary>
        private static Polyline CreateCProfile(double width, double height, double lipWidth)
        {
            var vectorX = Vector3d.WorldX * width / 2;
            var lipVectorX = vectorX - Vector3d.WorldX * lipWidth;
            var negVectorX = -1 * vectorX;
            var negLipVectorX = -1 * lipVectorX;
            var heightVector = Vector3d.WorldY * height;

            var points = new List<Point3d>(6)
            {
                (heightVector + negLipVectorX),
                (heightVector + negVectorX),
                (negVectorX),
                (vectorX),
                (heightVector + vectorX),
                (heightVector + lipVectorX)
            };
            return new Polyline(points);
        }

        /// <summary>
        /// Each wall is split at height − lipWidth. With lipWidth 0 the first two and last two
        /// points coincide, which only CreateStudProfile removes.
        /// </summary>
        private static Polyline CreateUProfile(double width, double height, double lipWidth)
        {
            var vectorX = Vector3d.WorldX * width / 2;
            var negVectorX = -1 * vectorX;
            var lipVectorY = Vector3d.WorldY * (height - lipWidth);
            var heightVector = Vector3d.WorldY * height;

            var points = new List<Point3d>(6)
            {
                (negVectorX + heightVector),
                (negVectorX + lipVectorY),
                (negVectorX),
                (vectorX),
                (vectorX + lipVectorY),
                (vectorX + heightVector)
            };
            return new Polyline(points);
        }

        private static Polyline RemoveZeroLengthSegments(Polyline profile)
        {
            var newPoints = new List<Point3d>();
            foreach (var point in profile.Points)
            {
                // Compares each point only with the last kept point. Since double.Epsilon is the
                // smallest positive double, only exactly coincident points are dropped.
                if (newPoints.Count == 0 || newPoints[newPoints.Count - 1].DistanceTo(point) > double.Epsilon)
                {
                    newPoints.Add(point);
                }
            }
            return new Polyline(newPoints);
        }
    }
}
