/*
 * Strategy that draws a bay diagonal from near the bottom-left corner to near the top-right
 * corner, with both ends shifted forward along the ring by Offset.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies
{
    [System.Serializable]
    [JsonDerivedType(typeof(UpRight), typeDiscriminator: "RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies.UpRight")]
    public class UpRight : ITrussBayStrategy, IScalable
    {
        public double Offset { get; set; }

        public UpRight(double offset)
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

            var bottomLeftVertex = bay.GetBottomLeftVertex();
            var topRightVertex = bay.GetTopRightVertex();

            // Both ends move by +Offset, the opposite direction from DownRight. An Offset of 0
            // keeps the corners.
            bottomLeftVertex = bay.MovePointAlongOuterRing(bottomLeftVertex, Offset);
            topRightVertex = bay.MovePointAlongOuterRing(topRightVertex, Offset);

            return new Line2d(bottomLeftVertex, topRightVertex);
        }

        public void Scale(double factor)
        {
            // Offset is a length, so it scales with the geometry.
            Offset *= factor;
        }
    }
}
