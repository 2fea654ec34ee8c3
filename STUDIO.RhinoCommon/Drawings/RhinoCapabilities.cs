// What a Rhino document offers as a drawing render target.
using STUDIO.Core.Drawings.Render;

namespace STUDIO.RhinoCommon.Drawings
{
    public class RhinoCapabilities : ICapabilities
    {
    }
}
