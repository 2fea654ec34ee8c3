/*
 * Describes a swage as two straight punch lines on a stud's web, set either side of its centre.
 * Both lines have the same geometry, running along y from -Length/2 to Length/2 at x = 0. Only the
 * offset passed with each punch separates them.
 */
using System;
using STUDIO.Core.Geometry;
using System.Text.Json.Serialization;

namespace RenraNex.Operations.StudOperations
{
    /// <summary>
    /// SwageOperation
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(SwageOperation), "RenraNex.Operations.StudOperations.SwageOperation")]
    public class SwageOperation : StudOperationType
    {
        /// <summary>
        /// Length of the cut (corresponds to width of the stud)
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// Width of the web
        /// </summary>
        public double WebWidth { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SwageOperation(double length, double webWidth, string fabricationName)
        {
            Name = "Swage";
            FabricationName = fabricationName;
            Length = length;
            WebWidth = webWidth;

            CreatePunches();
        }

        /// <inheritdoc/>
        private void CreatePunches()
        {
            // The lines sit 40% of the web width from centre: WebWidth 100 gives offsets -40 and
            // 40, and Length 50 gives lines from (0, -25) to (0, 25).
            double distToPunchLinesInWeb = WebWidth * 0.8 / 2.0;
            double distToPunchesLinesInLength = Length / 2.0;

            Line leftPunchLine = new Line(new Point3d(0, -distToPunchesLinesInLength), new Point3d(0, distToPunchesLinesInLength));
            Line rightPunchLine = new Line(new Point3d(0, -distToPunchesLinesInLength), new Point3d(0, distToPunchesLinesInLength));

            // The left line takes the negative offset and the right line the positive one.
            Punches.Add(new StudOperationPunch(StudProfileFace.Web, -distToPunchLinesInWeb, leftPunchLine));
            Punches.Add(new StudOperationPunch(StudProfileFace.Web, distToPunchLinesInWeb, rightPunchLine));
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            Length *= factor;
            WebWidth *= factor;
            base.Scale(factor);
        }
    }
}
