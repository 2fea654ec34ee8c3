/*
 * Strategy that draws a bay diagonal from near the bottom-right corner to near the top-left
 * corner, with both ends shifted back along the ring by Offset.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies
{
    [System.Serializable]
    [JsonDerivedType(typeof(DownRight), typeDiscriminator: "RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies.DownRight")]
    public class DownRight : ITrussBayStrategy, IScalable
    {
        public double Offset { get; set; }

        public DownRight(double offset)
        {
            Offset = offset;
        }

        public Line2d GetDiagonal(TrussBay bay)
        {
            // Faces with fewer than four ring edges get no diagonal.
            if (bay.Face.OuterRing.Count() < 4)
            {
                return null;
            }

            var topLeftVertex = bay.GetTopLeftVertex();
            var bottomRightVertex = bay.GetBottomRightVertex();

            // Both ends shift by -Offset in ring parameter terms. An Offset of 0 leaves the exact
            // corner-to-corner diagonal.
            topLeftVertex = bay.MovePointAlongOuterRing(topLeftVertex, -Offset);
            bottomRightVertex = bay.MovePointAlongOuterRing(bottomRightVertex, -Offset);

            return new Line2d(bottomRightVertex, topLeftVertex);
        }

        public void Scale(double factor)
        {
            // Offset is a length, so it scales with the geometry.
            Offset *= factor;
        }
    }
}
