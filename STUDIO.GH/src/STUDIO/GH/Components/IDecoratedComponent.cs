// Marker for components built from a base object plus optional decorator inputs (012 DecoratedComponentBase).
namespace STUDIO.GH.Components
{
    public interface IDecoratedComponent<TObj, TGoo>
    {
    }
}
