using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Operations.StudOperations
{
    /// <summary>
    /// WebThreePunch
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(WebThreePunch), "RenraNex.Operations.StudOperations.WebThreePunch")]
    public class WebThreePunch : StudOperationType, IOffsetWebHolesPunch, IFlangeHolePunch
    {
        /// <summary>
        /// Distance between the center 
        /// </summary>
        public double Offset { get; set; }

        /// <summary>
        /// Radius of the center hole
        /// </summary>
        public double CenterHoleRadius { get; set; }

        /// <summary>
        /// Radius of the two outside holes
        /// </summary>
        public double OutsideHoleRadius { get; set; }

        /// <summary>
        /// If true, punches rounds on the flanges.  If false, punches holes in web.
        /// </summary>
        public bool PunchOnFlange { get; set; }

        /// <summary>
        /// This reports 0 when the flange rounds are punched and NaN when they are not.
        /// </summary>
        [JsonIgnore]
        public double VerticalOffset
        {
            get
            {
                if (PunchOnFlange)
                {
                    return 0;
                }
                else
                {
                    return double.NaN;
                }
            }
        }

        /// <summary>
        /// Offsets of the holes from the center of the stud
        /// </summary>
        [JsonIgnore]
        public IEnumerable<double> Offsets => new double[] { -Offset, 0, Offset };

        /// <summary>
        /// Constructor of WebThreePunch
        /// </summary>
        public WebThreePunch(double offset, double centerHoleRadius, double outsideHoleRadius, bool punchOnFlange, string fabricationName)
        {
            Name = "Web";
            FabricationName = fabricationName;
            Offset = offset;
            CenterHoleRadius = centerHoleRadius;
            OutsideHoleRadius = outsideHoleRadius;
            PunchOnFlange = punchOnFlange;

            CreatePunches();
        }

        /// <inheritdoc/>
        private void CreatePunches()
        {
            // The three web holes are always punched: the centre hole and two outer holes at
            // ±Offset.
            Punches.Add(new StudOperationPunch(StudProfileFace.Web, 0, new Circle(Plane.XY, CenterHoleRadius)));
            Punches.Add(new StudOperationPunch(StudProfileFace.Web, -Offset, new Circle(Plane.XY, OutsideHoleRadius)));
            Punches.Add(new StudOperationPunch(StudProfileFace.Web, Offset, new Circle(Plane.XY, OutsideHoleRadius)));

            // Flange rounds are added on top of the web holes and use the outside radius.
            if (PunchOnFlange)
            {
                Punches.Add(new StudOperationPunch(StudProfileFace.LeftFlange, 0, new Circle(Plane.XY, OutsideHoleRadius)));
                Punches.Add(new StudOperationPunch(StudProfileFace.RightFlange, 0, new Circle(Plane.XY, OutsideHoleRadius)));
            }
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            // Offset is scaled as well, so the values reported through Offsets follow it.
            Offset *= factor;
            CenterHoleRadius *= factor;
            OutsideHoleRadius *= factor;
            base.Scale(factor);
        }
    }
}
