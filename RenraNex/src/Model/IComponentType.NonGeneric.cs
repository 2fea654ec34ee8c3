using RenraNex.Projects;

namespace RenraNex.Model
{
    /// <summary>
    /// Untyped view of a component type (member or connection type), as the component context and constraint templates take it.
    /// </summary>
    public interface IComponentType : IRenraNexAsset
    {
    }
}
