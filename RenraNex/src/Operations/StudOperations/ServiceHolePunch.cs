/*
 * Describes a single service hole centred on a stud's web at offset 0. CreatePunches chooses its
 * shape from the stored dimensions: a circle when Length equals Width, otherwise a rectangle.
 */
using System;
using STUDIO.Core.Geometry;
using System.Text.Json.Serialization;

namespace RenraNex.Operations.StudOperations
{
    /// <summary>
    /// ServiceHolePunch
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(ServiceHolePunch), "RenraNex.Operations.StudOperations.ServiceHolePunch")]
    public class ServiceHolePunch : StudOperationType
    {
        /// <summary>
        /// Length of the service hole
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// Width of the service hole.  If Length == Width, a circular hole is created
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceHolePunch(double length, double width, string fabricationName)
        {
            Name = "Service";
            FabricationName = fabricationName;
            Length = length;
            Width = width;

            CreatePunches();
        }

        /// <inheritdoc/>
        private void CreatePunches()
        {
            // This is an exact double comparison: 40 and 40 give a circle of radius 20, while 40
            // and 40.0001 give a rectangle.
            if (Length == Width)
            {
                Circle punchCircle = new Circle(Plane.XY, Width / 2.0);
                Punches.Add(new StudOperationPunch(StudProfileFace.Web, 0, punchCircle));
            }
            else
            {
                // Width goes in the first domain and Length in the second, so 40 by 60 spans -20
                // to 20 by -30 to 30.
                Domain widthDomain = new Domain(-Width / 2.0, Width / 2.0);
                Domain lengthDomain = new Domain(-Length / 2.0, Length / 2.0);
                Rectangle punchRectangle = new Rectangle(widthDomain, lengthDomain, Plane.XY);
                Punches.Add(new StudOperationPunch(StudProfileFace.Web, 0, punchRectangle));
            }
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            // Only the dimensions change here; the choice of circle or rectangle made at
            // construction is not revisited.
            Length *= factor;
            Width *= factor;
            base.Scale(factor);
        }
    }
}
