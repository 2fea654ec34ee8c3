/*
 * Defines the bolt hole operation type as one circular punch of the given radius on the web at
 * face position 0. Its Name is always "Bolt".
 */
using System.Text.Json.Serialization;
using RenraNex.Operations;
using STUDIO.Core.Geometry;

namespace RenraNex.Operations.StudOperations
{
    [System.Serializable]
    [JsonDerivedType(typeof(BoltHolePunch), typeof(BoltHolePunch).FullName)]
    public class BoltHolePunch : StudOperationType
    {
        public double Radius { get; set; }

        public BoltHolePunch(double radius, string fabricationName)
        {
            this.Name = "Bolt";
            this.FabricationName = fabricationName;
            this.Radius = radius;
            CreatePunches();
        }

        private void CreatePunches()
        {
            this.Punches.Add(new StudOperationPunch(StudProfileFace.Web, 0, new Circle(Plane.XY, Radius)));
        }

        /// <summary>
        /// Radius is scaled along with the punch circle so the stored radius keeps describing the
        /// shape already built; the punch list is not rebuilt.
        /// </summary>
        public override void Scale(double factor)
        {
            this.Radius *= factor;
            base.Scale(factor);
        }
    }
}
