/*
 * Punch type for a single round bolt hole: one circle of Radius centered at the origin on the
 * strut web, at face justification 0.5.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Operations;
using RenraNex.Stud.Operations.Types;

namespace RenraNex.Systems.Strut.Features.Punches
{
    public class BoltPunch : Machine1dPunchType, IOffsetWebHolesPunch
    {
         public double Radius { get; set; }

        /// <summary>
        /// A fixed single offset of 0 that is excluded from JSON, so it is never read back from
        /// data.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<double> Offsets => new[] { 0.00 };

        [JsonConstructor]
        public BoltPunch(double radius, string fabricationName, string name) : base(name, fabricationName)
        {
            Radius = radius;
        }

        /// <summary>
        /// Convenience constructor that names the punch "Bolt".
        /// </summary>
        public BoltPunch(double radius, string fabricationName) :
            this(radius, fabricationName, "Bolt")
        {
        }

        protected override IEnumerable<IFeatureFaceShape> BuildShapesCore()
        {
            yield return new StrutPunchShape(
                StrutFace.Web, 0.5,
                new Circle2d(Point2d.Origin, Radius)
            );
        }

        public override void Scale(double factor)
        {
            // Only the radius is scaled here; the rest is left to the base type.
            Radius *= factor;
            base.Scale(factor);
        }
    }
}
