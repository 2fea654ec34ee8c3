/*
 * Punch type that yields one rectangular slot per offset on the strut web. Each slot is shifted
 * along WorldY by its offset.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Operations;

namespace RenraNex.Systems.Strut.Features.Punches
{
    public class MultiSlotPunch : Machine1dPunchType
    {
        public double Length { get; set; }
        public double Width { get; set; }
        public List<double> Offsets { get; set; }

        [JsonConstructor]
        public MultiSlotPunch(double length, double width, List<double> offsets, string fabricationName, string name) : base(name, fabricationName)
        {
            Length = length;
            Width = width;
            Offsets = offsets;
        }

        public MultiSlotPunch(double length, double width, List<double> offsets, string fabricationName) :
            this(length, width, offsets, fabricationName, "MultiSlot")
        {
        }

        protected override IEnumerable<IFeatureFaceShape> BuildShapesCore()
        {
            // Offsets are read lazily, when the shapes are enumerated, and an empty list yields no
            // shapes. Example: offsets [-1, 1] give two slots centered at Y -1 and Y 1.
            foreach (var offset in Offsets) {
                // Width is the domain across the WorldX axis and Length the domain along the other
                // axis; both are centered on the slot's center point.
                var rect = new Rectangle2d(
                    Point2d.Origin + Vector2d.WorldY * offset,
                    Vector2d.WorldX,
                    Domain.Centered(Width),
                    Domain.Centered(Length)
                );
                // Each slot sits at face justification 0.5 on the web.
                yield return new StrutPunchShape(StrutFace.Web, 0.5, rect);
            }
        }

        public override void Scale(double factor)
        {
            Length *= factor;
            Width *= factor;
            // Offsets becomes a new list; for example, [1, 2] scaled by 2 gives [2, 4].
            Offsets = Offsets.Select(o => o * factor).ToList();
            base.Scale(factor);
        }
    }
}
