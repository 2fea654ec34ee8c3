/*
 * Places one punch shape on a stud profile face at a position along that face, with the face
 * serialized as its enum name. Scale multiplies the position by the factor and scales the shape in
 * place.
 */
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Operations
{
    public class StudOperationPunch
    {
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public StudProfileFace Face { get; set; }
        public double FaceLocation { get; set; }

        public ICurve Shape { get; set; }

        public StudOperationPunch(StudProfileFace face, double faceLocation, ICurve shape)
        {
            Face = face;
            FaceLocation = faceLocation;
            Shape = shape;
        }

        public void Scale(double factor)
        {
            // The cast throws InvalidCastException when the shape does not implement IScalable.
            this.FaceLocation *= factor;
            ((IScalable)this.Shape).Scale(factor);
        }
    }
}
