/*
 * Strategy that leaves a bay without a diagonal.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies
{
    [System.Serializable]
    [JsonDerivedType(typeof(None), typeDiscriminator: "RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies.None")]
    public class None : ITrussBayStrategy, IScalable
    {
        public Line2d GetDiagonal(TrussBay bay)
        {
            // Callers receive null for every bay.
            return null;
        }

        public void Scale(double factor)
        {
            // It holds no lengths, so scaling has nothing to change.
            return;
        }
    }
}
