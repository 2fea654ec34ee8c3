/*
 * Declares what a member-type visualizer supplies to Rhino: a mesh, breps and outline curves at a
 * chosen detail level, plus analytical curves and a text label.
 */
using System.Collections.Generic;
using RenraNex.Members;
using Rhino.Geometry;

namespace RenraNexRhinoCommon.Visualization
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
