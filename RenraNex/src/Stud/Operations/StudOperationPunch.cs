/*
 * Holds one punch shape placed on a single face of the stud profile, at a location on that face.
 * The face index and signed offset are derived from Face and FaceLocation, and Scale resizes both
 * the location and the shape.
 */
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.Operations;

public class StudOperationPunch : RenraNex.Operations.IFeatureFaceShape
{
    public StudOperationPunch(RenraNex.Stud.StudProfileFace face, double faceLocation, STUDIO.Core.Geometry.IGeometry2d shape)
    {
        Face      = face;
        FaceLocation = faceLocation;
        Shape      = shape;
    }

    [JsonConverter(typeof(JsonStringEnumConverter))]
    public RenraNex.Stud.StudProfileFace Face { get; set; }
    /// <summary>
    /// Numbers the faces 0 to 4, from the left lip through the web to the right lip; any other enum
    /// value throws.
    /// </summary>
    [JsonIgnore]
    public int FaceIndex => Face switch
    {
        RenraNex.Stud.StudProfileFace.LeftLip     => 0,
        RenraNex.Stud.StudProfileFace.LeftFlange  => 1,
        RenraNex.Stud.StudProfileFace.Web         => 2,
        RenraNex.Stud.StudProfileFace.RightFlange => 3,
        RenraNex.Stud.StudProfileFace.RightLip    => 4,
        _                              => throw new NotImplementedException()
    };
    public double FaceLocation { get; set; }
    [JsonIgnore]
    public double FaceJustification => 0.5;
    /// <summary>
    /// LeftFlange and RightLip flip the sign, so FaceLocation 12 gives -12 on those faces and 12 on
    /// every other face.
    /// </summary>
    [JsonIgnore]
    public double FaceOffset => Face is RenraNex.Stud.StudProfileFace.LeftFlange or RenraNex.Stud.StudProfileFace.RightLip
        ? FaceLocation * -1 : FaceLocation;
    public STUDIO.Core.Geometry.IGeometry2d Shape { get; set; }

    public void Scale(double factor)
    {
        FaceLocation *= factor;
        Shape.Transform(STUDIO.Core.Geometry.Transform2d.CreateScale(factor));
    }
}
