/*
 * Describes a web notch: one rectangle WebWidth wide and Length long, centred on the web at offset
 * 0. The constructor stores both dimensions and then builds the rectangle once. Scale multiplies
 * the dimensions and passes the existing punch to the base class's Scale.
 */
using System;
using STUDIO.Core.Geometry;
using System.Text.Json.Serialization;

namespace RenraNex.Operations.StudOperations
{
    /// <summary>
    /// NotchPunch
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(NotchPunch), "RenraNex.Operations.StudOperations.NotchPunch")]
    public class NotchPunch : StudOperationType
    {
        /// <summary>
        /// Length of the punch
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// Width of the web
        /// </summary>
        public double WebWidth { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public NotchPunch(double length, double webWidth, string fabricationName)
        {
            Name = "Notch";
            FabricationName = fabricationName;
            Length = length;
            WebWidth = webWidth;

            // Called after the assignments so the rectangle uses the given sizes rather than zero.
            CreatePunches();
        }

        /// <inheritdoc/>
        private void CreatePunches()
        {
            // Half of each dimension lies either side of the origin: WebWidth 90 and Length 60
            // give -45 to 45 by -30 to 30.
            Domain webDomain = new Domain(-WebWidth / 2.0, WebWidth / 2.0);
            Domain lengthDomain = new Domain(-Length / 2.0, Length / 2.0);

            Punches.Add(new StudOperationPunch(StudProfileFace.Web, 0, new Rectangle(webDomain, lengthDomain, Plane.XY)));
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            Length *= factor;
            WebWidth *= factor;
            base.Scale(factor);
        }
    }
}
