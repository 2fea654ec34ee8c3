using System;
using System.Collections.Generic;

using RenraNex.Operations;

using STUDIO.Core.Geometry;
using STUDIO.Core.GeometryGraph;

using System.Text.Json.Serialization;

namespace RenraNex.Stud.Operations.Types;

/// <summary>
/// Represents a web punch operation with three holes in the stud profile web.
/// This class extends Machine1dPunchType and implements IOffsetWebHolesPunch to create
/// a punch operation that places three circular holes along the web of a stud profile,
/// optionally with a hole in each flange.
/// </summary>
[Serializable]
[JsonDerivedType(typeof(WebThreePunch), "RenraNex.Stud.Operations.Types.WebThreePunch")]
public class WebThreePunch : Machine1dPunchType, IOffsetWebHolesPunch, IFlangeHolePunch
{
    /// <summary>
    /// Distance from the centre hole to each outer hole along the web.
    /// </summary>
    public double Offset { get; set; }

    public double CenterHoleRadius { get; set; }

    public double OutsideHoleRadius { get; set; }

    public bool PunchOnFlange { get; set; }

    /// <summary>
    /// NaN signals that there is no flange hole. Zero places the flange hole at the punch position.
    /// </summary>
    [JsonIgnore]
    public double VerticalOffset => PunchOnFlange ? 0 : double.NaN;

    /// <summary>
    /// These must match the web positions emitted by BuildShapesCore. For example, Offset 50 gives
    /// -50, 0 and 50.
    /// </summary>
    [JsonIgnore]
    public IEnumerable<double> Offsets => [-Offset, 0, Offset];

    [JsonConstructor]
    public WebThreePunch(double offset, double centerHoleRadius, double outsideHoleRadius, bool punchOnFlange, string fabricationName, string name) : base(name, fabricationName)
    {
        Offset = offset;
        CenterHoleRadius = centerHoleRadius;
        OutsideHoleRadius = outsideHoleRadius;
        PunchOnFlange = punchOnFlange;
    }

    public WebThreePunch(double offset, double centerHoleRadius, double outsideHoleRadius, bool punchOnFlange, string fabricationName) : this(offset, centerHoleRadius, outsideHoleRadius, punchOnFlange, fabricationName, "Web")
    {
    }

    /// <summary>
    /// The order is fixed: centre, then the -Offset and +Offset holes, then the left and right
    /// flange holes when enabled.
    /// </summary>
    protected override IEnumerable<IFeatureFaceShape> BuildShapesCore()
    {
        // Center circle
        Circle2d centerCircle = new(Point2d.Origin, CenterHoleRadius);
        yield return new StudOperationPunch(StudProfileFace.Web, 0, centerCircle);

        // Outside circles
        yield return new StudOperationPunch(StudProfileFace.Web, -Offset, new Circle2d(Point2d.Origin, OutsideHoleRadius));
        yield return new StudOperationPunch(StudProfileFace.Web, Offset, new Circle2d(Point2d.Origin, OutsideHoleRadius));

        // Flange holes if enabled
        if (PunchOnFlange)
        {
            // Flange holes reuse OutsideHoleRadius, and both sit at offset 0 in line with the
            // centre hole.
            yield return new StudOperationPunch(StudProfileFace.LeftFlange, 0, new Circle2d(Point2d.Origin, OutsideHoleRadius));
            yield return new StudOperationPunch(StudProfileFace.RightFlange, 0, new Circle2d(Point2d.Origin, OutsideHoleRadius));
        }
    }

    /// <summary>
    /// PunchOnFlange is not scaled. VerticalOffset stays at 0 or NaN whatever the factor.
    /// </summary>
    public override void Scale(double factor)
    {
        Offset *= factor;
        CenterHoleRadius *= factor;
        OutsideHoleRadius *= factor;
        base.Scale(factor);
    }
}
