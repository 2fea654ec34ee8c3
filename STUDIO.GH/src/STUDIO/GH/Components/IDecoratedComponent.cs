// Marker for components built from a base object plus optional decorator inputs (RenraNex.GH DecoratedComponentBase).
namespace STUDIO.GH.Components
{
    public interface IDecoratedComponent<TObj, TGoo>
    {
    }
}
