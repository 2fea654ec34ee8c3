/*
 * An assembly whose members share a plane and which can report its outline as a polyline.
 */
using STUDIO.Core.Geometry;

namespace RenraNex.Assemblies
{
  public interface IPlanarAssembly : IAssembly
  {
    /// <summary>
    /// Frame plane.
    /// </summary>
    Plane Plane { get; set; }
    Polyline GetEnvelope();
  }
}
