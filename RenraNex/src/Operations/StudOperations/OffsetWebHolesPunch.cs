/*
 * Describes a row of equal round holes in a stud's web, one circle of Radius at each offset from
 * the stud centre. The constructor stores the offsets and radius, then adds one web punch per
 * offset in the order given. An empty sequence gives no punches, and repeated offsets give
 * repeated holes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Operations.StudOperations
{
    /// <summary>
    /// OffsetWebHolesPunch
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(OffsetWebHolesPunch), "RenraNex.Operations.StudOperations.OffsetWebHolesPunch")]
    public class OffsetWebHolesPunch : StudOperationType, IOffsetWebHolesPunch
    {
        /// <summary>
        /// Radius of the hole
        /// </summary>
        public double Radius { get; set; }

        /// <summary>
        /// Offsets of the holes from the center of the stud
        /// </summary>
        public IEnumerable<double> Offsets { get; set; }

        /// <summary>
        /// Constructor of OffsetWebHolesPunch
        /// </summary>
        [JsonConstructor]
        public OffsetWebHolesPunch(IEnumerable<double> offsets, double radius, string fabricationName)
        {
            Name = "WebHoles";
            FabricationName = fabricationName;
            Offsets = offsets;
            Radius = radius;

            CreatePunches();
        }

        /// <inheritdoc/>
        private void CreatePunches()
        {
            foreach (var offset in Offsets)
            {
                // A new Circle is built for each offset, so no two punches share a circle object.
                Circle punchCircle = new Circle(Plane.XY, Radius);
                Punches.Add(new StudOperationPunch(StudProfileFace.Web, offset, punchCircle));
            }
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            // Select is deferred, so Offsets becomes a query over the prior sequence. Repeated
            // scaling compounds, so 2 then 3 gives times 6, and the query is evaluated again on
            // each enumeration.
            Offsets = Offsets.Select(x => x * factor);
            Radius *= factor;
            base.Scale(factor);
        }
    }
}
