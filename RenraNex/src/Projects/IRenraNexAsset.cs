using STUDIO.Core.Geometry.Units;

namespace RenraNex.Projects
{
    /// <summary>
    /// An object kept in the type library and project asset tables (machines, member and connection types, recipes).
    /// </summary>
    public interface IRenraNexAsset : IRenraNexObject, ILengthUnitAware
    {
    }
}
