/*
 * Describes where a punch shape lands on a strut section: the face it sits on, its position across
 * that face, and its 2D outline. FaceIndex turns the face into a number from 0 to 6 in declaration
 * order.
 */
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Operations;

namespace RenraNex.Systems.Strut.Features.Punches
{
    /// <summary>
    /// Seven faces, listed left to right in declaration order; FaceIndex mirrors this order.
    /// </summary>
    public enum StrutFace
    {
        LeftLipReturn,
        LeftLip,
        LeftFlange,
        Web,
        RightFlange,
        RightLip,
        RightLipReturn
    }

    public class StrutPunchShape : IFeatureFaceShape
    {
        #region Properties

        public StrutFace StrutFace { get; set; }
        public double FaceJustification { get; set; }
        public double FaceOffset { get; set; }
        public IGeometry2d Shape { get; set; }

        [JsonIgnore]
        public int FaceIndex
        {
            get
            {
                switch (StrutFace)
                {
                    case StrutFace.LeftLipReturn: return 0;
                    case StrutFace.LeftLip: return 1;
                    case StrutFace.LeftFlange: return 2;
                    case StrutFace.Web: return 3;
                    case StrutFace.RightFlange: return 4;
                    case StrutFace.RightLip: return 5;
                    case StrutFace.RightLipReturn: return 6;
                    // Reached only for values outside the seven named faces, such as an integer 7
                    // cast to StrutFace.
                    default: throw new NotImplementedException();
                }
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// faceLocation is stored as FaceJustification; FaceOffset is not set and stays 0.
        /// </summary>
        public StrutPunchShape(StrutFace strutFace, double faceLocation, IGeometry2d shape)
        {
            StrutFace = strutFace;
            FaceJustification = faceLocation;
            Shape = shape;
        }

        #endregion

        #region Methods

        public void Scale(double factor)
        {

            // Only Shape is transformed. Shape must implement ITransformable2d, or the cast below
            // throws InvalidCastException.
            var transform = Transform2d.CreateScale(factor);

            ((ITransformable2d)Shape).Transform(transform);
        }

        #endregion
    }
}
