// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
namespace Rhino.Runtime.InteropWrappers
{
    /// <summary>A string handed between managed and native code (plain managed string here).</summary>
    public class StringWrapper
    {
    }
}
