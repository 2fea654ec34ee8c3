/*
 * Describes an end-truss punch as a set of cut outlines on a stud's faces: one rectangle across
 * the web, one on each lip, and a pair of mirrored triangles on each flange. The constructor
 * stores the four dimensions and then builds the outlines once from them into the inherited
 * Punches collection, all at offset 0. Scale multiplies the stored dimensions and passes the
 * existing punches to the base class's Scale rather than rebuilding them.
 */
using System;
using System.Collections.Generic;
using STUDIO.Core.Geometry;
using System.Text.Json.Serialization;
using System.Linq;

namespace RenraNex.Operations.StudOperations
{
    /// <summary>
    /// EndTrussPunch
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(EndTrussPunch), "RenraNex.Operations.StudOperations.EndTrussPunch")]
    public class EndTrussPunch : StudOperationType
    {
        /// <summary>
        /// Length of the punch
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// Width of the web
        /// </summary>
        public double WebWidth { get; set; }

        /// <summary>
        /// Width of the lips
        /// </summary>
        public double LipWidth { get; set; }

        /// <summary>
        /// Height of the flange
        /// </summary>
        public double FlangeHeight { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public EndTrussPunch(double length, double webWidth, double lipWidth, double flangeHeight, string fabricationName)
        {
            Name = "EndTruss";
            FabricationName = fabricationName;
            Length = length;
            WebWidth = webWidth;
            LipWidth = lipWidth;
            FlangeHeight = flangeHeight;

            // Must follow the assignments above, since CreatePunches reads the properties and they
            // would still be 0 if it ran first.
            CreatePunches();
        }

        /// <inheritdoc/>
        private void CreatePunches()
        {
            // Every outline is centred on the origin, with half of each dimension either side, so
            // a WebWidth of 90 spans -45 to 45.
            Domain webDomain = new Domain(-WebWidth / 2.0, WebWidth / 2.0);
            Domain lipDomain = new Domain(-LipWidth / 2.0, LipWidth / 2.0);
            Domain lengthDomain = new Domain(-Length / 2.0, Length / 2.0);

            Punches.Add(new StudOperationPunch(StudProfileFace.Web, 0, new Rectangle(webDomain, lengthDomain.Duplicate(), Plane.XY)));
            Punches.Add(new StudOperationPunch(StudProfileFace.LeftLip, 0, new Rectangle(lipDomain.Duplicate(), lengthDomain.Duplicate(), Plane.XY)));
            Punches.Add(new StudOperationPunch(StudProfileFace.RightLip, 0, new Rectangle(lipDomain.Duplicate(), lengthDomain.Duplicate(), Plane.XY)));

            // The triangle base sits at x = FlangeHeight/2 and spans y from -Length/2 to Length/2,
            // and the apex lies Length/2 further in x. For FlangeHeight 40 and Length 100 the apex
            // is at x = 20 - 50 = -30 and the base at x = 20, y ±50.
            double distToPtFromCenter = FlangeHeight / 2.0 - (Length / 2.0);
            double closerX = FlangeHeight / 2.0;
            double fartherX = Length / 2.0;

            // The first point is repeated at the end so the polyline closes into a triangle.
            List<Point3d> leftSidePolylinePts = new List<Point3d>()
            {
                new Point3d(distToPtFromCenter, 0), // pt far from the top of the stud
                new Point3d(closerX, fartherX),
                new Point3d(closerX, -fartherX),
                new Point3d(distToPtFromCenter, 0),
            };

            // Mirror of the left triangle across x = 0; with the same numbers its apex is at x =
            // 30 and its base at x = -20.
            List<Point3d> rightSidePolylinePts = new List<Point3d>()
            {
                new Point3d(-distToPtFromCenter, 0), // pt far from the top of the stud
                new Point3d(-closerX, fartherX),
                new Point3d(-closerX, -fartherX),
                new Point3d(-distToPtFromCenter, 0),
            };

            Polyline leftSide = new Polyline(leftSidePolylinePts);
            Polyline rightSide = new Polyline(rightSidePolylinePts);

            // Both triangles go on each flange, so the flanges get four polyline punches, added
            // after the three rectangles.
            Punches.Add(new StudOperationPunch(StudProfileFace.LeftFlange, 0, leftSide.Duplicate()));
            Punches.Add(new StudOperationPunch(StudProfileFace.LeftFlange, 0, rightSide.Duplicate()));
            Punches.Add(new StudOperationPunch(StudProfileFace.RightFlange, 0, leftSide.Duplicate()));
            Punches.Add(new StudOperationPunch(StudProfileFace.RightFlange, 0, rightSide.Duplicate()));
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            Length *= factor;
            WebWidth *= factor;
            LipWidth *= factor;
            FlangeHeight *= factor;
            base.Scale(factor);
        }
    }
}
