/*
 * Classifies how a connection relates to a plane: out of plane, in plane or parallel.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Conditions.MemberConnection
{
  public enum ConnectionPlaneRelationship
  {
    OutOfPlane,
    InPlane,
    Parallel
  }
}
