using System;
using System.Collections.Generic;

using RenraNex.Operations;

using STUDIO.Core.Geometry;
using STUDIO.Core.GeometryGraph;

using System.Text.Json.Serialization;

namespace RenraNex.Stud.Operations.Types;

/// <summary>
/// Represents a service hole punch operation for stud manufacturing with configurable hole dimensions.
/// This class defines a punch operation that creates service holes in the stud
/// with specified length, width and corner radius parameters.
/// </summary>
[Serializable]
[JsonDerivedType(typeof(ServiceHolePunch), "RenraNex.Stud.Operations.Types.ServiceHolePunch")]
public class ServiceHolePunch : Machine1dPunchType
{
    /// <summary>
    /// Gets or sets the length of the slot.
    /// </summary>
    public double Length { get; set; }

    /// <summary>
    /// Gets or sets the width of the slot.
    /// </summary>
    public double Width { get; set; }

    public double CornerRadius { get; set; }

    [JsonConstructor]
    public ServiceHolePunch(double length, double width, string fabricationName, string name, double cornerRadius = 0) : base(name, fabricationName)
    {
        Length = length;
        Width = width;
        CornerRadius = cornerRadius;
    }

    public ServiceHolePunch(double length, double width, string fabricationName, double cornerRadius = 0) : this(length, width, fabricationName, "Service", cornerRadius)
    {
    }

    public static ServiceHolePunch Rounded(double length, double width, string fabricationName)
    {
        // The corner radius is half the smaller side. For example, 60 by 20 gives a radius of 10,
        // which forms a slot with fully round ends.
        return new(length, width, fabricationName, Math.Min(length, width) / 2);
    }

    protected override IEnumerable<IFeatureFaceShape> BuildShapesCore()
    {
        if (CornerRadius > 0)
        {
            // A square hole whose corner radius reaches half its side is emitted as a true circle
            // of diameter Width.
            if (Length == Width && Length / 2 - CornerRadius < 1e-6)
            {
                var circle = new Circle2d(Point2d.Origin, Width / 2);
                yield return new StudOperationPunch(StudProfileFace.Web, 0, circle);
            }
            else
            {
                // The radius is clamped to half the smaller side, since a larger value cannot fit
                // the rounded rectangle.
                var r = Math.Min(CornerRadius, Math.Min(Length, Width) / 2);
                // Width goes along X and Length along Y, matching the unrounded branch.
                PolyCurve2d roundedRectangle = PolyCurves.RoundedRectangle(Plane.XY, Width, Length, r).To2d();
                yield return new StudOperationPunch(StudProfileFace.Web, 0, roundedRectangle);
            }
        }
        else
        {
            // With CornerRadius zero or negative, a plain centred rectangle is produced.
            var x = new Domain(-Width / 2, Width / 2);
            var y = new Domain(-Length / 2, Length / 2);
            yield return new StudOperationPunch(StudProfileFace.Web, 0, new Rectangle2d(Point2d.Origin, Vector2d.WorldX, x, y));
        }
    }

    public override void Scale(double factor)
    {
        Length *= factor;
        Width *= factor;
        CornerRadius *= factor;
        base.Scale(factor);
    }
}
