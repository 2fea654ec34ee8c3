/*
 * Role each drawing element declares; Bake passes it to ToObjectAttributes.
 */
namespace STUDIO.RhinoCommon.Drawings;

public enum RenderRole
{
    Stroke = 0,
    Fill = 1,
    Text = 2,
}
