/*
 * Punch type for a single rectangular slot centered at the origin on the strut web, with Width
 * across the WorldX axis and Length along the other axis.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Operations;

namespace RenraNex.Systems.Strut.Features.Punches
{
    public class SlotPunch : Machine1dPunchType
    {
        public double Length { get; set; }
        public double Width { get; set; }

        [JsonConstructor]
        public SlotPunch(double length, double width, string fabricationName, string name) : base(name, fabricationName)
        {
            Length = length;
            Width = width;
        }

        /// <summary>
        /// Convenience constructor that names the punch "Slot".
        /// </summary>
        public SlotPunch(double length, double width, string fabricationName) :
            this(length, width, fabricationName, "Slot")
        {
        }

        protected override IEnumerable<IFeatureFaceShape> BuildShapesCore()
        {
            var rect = new Rectangle2d(
                Point2d.Origin,
                Vector2d.WorldX,
                Domain.Centered(Width),
                Domain.Centered(Length)
            );
            // Placed at face justification 0.5 on the web, like the bolt and multi-slot punches.
            yield return new StrutPunchShape(StrutFace.Web, 0.5, rect);
        }

        public override void Scale(double factor)
        {
            // Both dimensions are scaled before the base type scales its own data.
            Length *= factor;
            Width *= factor;
            base.Scale(factor);
        }
    }
}
