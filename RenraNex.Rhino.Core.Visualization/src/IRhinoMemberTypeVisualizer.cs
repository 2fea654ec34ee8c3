/*
 * Contract for turning a member into Rhino display geometry: a mesh, breps and outline at a mesh
 * detail level, plus curves and a text label.
 */
using System.Collections.Generic;

using RenraNex.Members;

using Rhino.Geometry;

namespace RenraNex.Rhino.Core.Visualization
{
    public interface IRhinoMemberTypeVisualizer
    {
        Mesh GetMesh(Member member, MemberMeshDetailLevel detailLevel);

        List<Brep> GetBreps(Member member, MemberMeshDetailLevel detailLevel);

        List<Curve> GetOutline(Member member, MemberMeshDetailLevel detailLevel);

        List<Curve> GetCurves(Member member);

        TextEntity GetLabel(Member member);
    }
}
