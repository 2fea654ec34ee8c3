/*
 * Pairs punch geometry with its punch type text.
 */
using STUDIO.Core.Geometry;

namespace RenraNex.Sandbox.GH.Unistrut.Model.Spec
{
    public record PunchSpec(IGeometry3d Intersector, string PunchType);
}
