/*
 * Builds a plane through a point on a member axis, shifted across the member by the difference of
 * two justifications times half the member width or height.
 */
using STUDIO.Core.Geometry;

namespace RenraNex.Members.Helpers
{
  public static class AxisHelpers
  {
    public static Plane GetPlane(IMemberAxis axis, Vector3d normal, IMemberType memberType, double parameter, XJustification memberJustification, XJustification planeJustification)
    {
      var t = axis.DirectionAtParameter(parameter);
      var w = normal;
      var u = t.Cross(w);

      // The justification values are subtracted as numbers; a difference of 1 on a type 200 wide
      // shifts the origin 100 along u = t×w.
      var u_offset = (planeJustification - memberJustification) * (memberType.Width / 2d);

      return new Plane(axis.PointAtParameter(parameter) + u * u_offset, t, w);
    }

    public static Plane GetPlane(IMemberAxis axis, Vector3d normal, IMemberType memberType, double parameter, YJustification memberJustification, YJustification planeJustification)
    {
      var t = axis.DirectionAtParameter(parameter);
      var w = normal;
      var u = t.Cross(w);

      var w_offset = (planeJustification - memberJustification) * (memberType.Height / 2d);

      return new Plane(axis.PointAtParameter(parameter) + w * w_offset, u, t);
    }
  }
}
