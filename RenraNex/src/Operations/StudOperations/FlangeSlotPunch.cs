using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Operations.StudOperations
{
    /// <summary>
    /// FlangeSlotPunch
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(FlangeSlotPunch), "RenraNex.Operations.StudOperations.FlangeSlotPunch")]
    public class FlangeSlotPunch : StudOperationType, IFlangeHolePunch
    {
        /// <summary>
        /// Vertical offset of the hole from the center of the stud
        /// </summary>
        public double VerticalOffset { get; set; }

        /// <summary>
        /// Height of the slot in the vertical direction
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Width of the slot
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Locations to add holes in the flange. Not serialized because it is always determined by the parameters.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<double> FlangeHoleCenterLocations { get => new double[] { VerticalOffset }; }

        /// <summary>
        /// FlangeSlotPunch constructor
        /// </summary>
        public FlangeSlotPunch(double verticalOffset, double height, double width, string fabricationName)
        {
            Name = "FlangeSlot";
            FabricationName = fabricationName;
            VerticalOffset = verticalOffset;
            Height = height;
            Width = width;

            CreatePunches();
        }

        /// <inheritdoc/>
        private void CreatePunches()
        {
            // Each rectangle takes Height along its first domain and Width along its second, and
            // each punch gets its own duplicate domains.
            Domain widthDomain = new Domain(-Width / 2.0, Width / 2.0);
            Domain heightDomain = new Domain(-Height / 2.0, Height / 2.0);

            Punches.Add(new StudOperationPunch(StudProfileFace.LeftFlange, VerticalOffset, new Rectangle(heightDomain.Duplicate(), widthDomain.Duplicate(), Plane.XY)));
            Punches.Add(new StudOperationPunch(StudProfileFace.RightFlange, VerticalOffset, new Rectangle(heightDomain.Duplicate(), widthDomain.Duplicate(), Plane.XY)));
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            // VerticalOffset is scaled as well, so FlangeHoleCenterLocations follows it.
            VerticalOffset *= factor;
            Height *= factor;
            Width *= factor;
            base.Scale(factor);
        }
    }
}
