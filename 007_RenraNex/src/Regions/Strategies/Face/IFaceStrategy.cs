using RenraNex.Regions.Strategies.Component;
using STUDIO.Core.Geometry.Subdivision;

namespace RenraNex.Regions.Strategies.Face
{
    /// <summary>
    /// A region strategy that works face by face.
    /// </summary>
    public interface IFaceStrategy : IComponentStrategy<Face2d>
    {
    }
}
