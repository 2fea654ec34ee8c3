/*
 * Turns closed punch operation curves into cuts on a member's profile faces. Each punch whose
 * location falls in the segment domain yields 3D operation curves. Each closed curve is projected
 * onto the plane of each target face that has one. Each successful projection becomes a
 * MemberBrepCut with that face's index. GetTargetFaceIndices is the override point for routing a
 * curve to other faces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using RenraNex.Members;
using RenraNex.Operations;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.Rhino.Core.Visualization;

/// <summary>
/// Projects closed machine punch operation curves onto a member's profile face planes.
/// </summary>
public class MachinePunchBrepOperationEffectProvider : IMemberBrepOperationEffectProvider
{
    public virtual bool CanProvide(Member member)
    {
        return member.MemberType is not null;
    }

    public IEnumerable<MemberBrepOperationEffect> GetEffects(Member member, MemberSegment segment, IReadOnlyList<Brep> profileFaces, double tolerance)
    {
        if (!CanProvide(member))
            yield break;

        // Divides the distance tolerance by member length before comparing it against the segment
        // domain. For example, 0.01 on a 5000-long member gives 2e-6. A zero or negative length
        // leaves the tolerance unscaled, which avoids a division by zero.
        double parameterTolerance = member.Length > 0d ? tolerance / member.Length : tolerance;
        var operationGeometry = new OperationGeometry3d(member);

        foreach (var op in member.Operations.OfType<IMachine1dPunch>()
            .Where(op => segment.Domain.Contains(op.Location, parameterTolerance) != STUDIO.Core.Geometry.Enums.Containment.Outside))
        {
            var operationCurves = operationGeometry.GetGeometry(op)
                .OfType<MachineProfileOperationCurve3d>();

            foreach (var operationCurve in operationCurves)
            {
                var boundaryCurve = operationCurve.Curve.ToRhinoCurve();
                // Only closed boundaries become cuts, and open operation curves are dropped.
                if (!boundaryCurve.IsClosed)
                    continue;

                foreach (int faceIndex in GetTargetFaceIndices(member, operationCurve.MachineProfileFaceIndex, profileFaces))
                {
                    // A face that is not a single valid planar surface has no plane, so that curve
                    // gets no cut there.
                    if (!TryGetPlane(profileFaces[faceIndex], out var profilePlane))
                        continue;

                    if (ProjectToTargetFace(boundaryCurve, profilePlane) is not { } projectedCurve)
                        continue;

                    yield return new MemberBrepCut(faceIndex, projectedCurve);
                }
            }
        }
    }

    /// <summary>
    /// Determines which profile faces should receive an operation that was
    /// authored on a given machine profile face.
    /// </summary>
    protected virtual IEnumerable<int> GetTargetFaceIndices(
        Member member,
        int machineProfileFaceIndex,
        IReadOnlyList<Brep> profileFaces)
    {
        // An out-of-range index, or a null face at that index, maps to no target. The curve then
        // produces no cut instead of throwing.
        if (machineProfileFaceIndex < 0 || machineProfileFaceIndex >= profileFaces.Count || profileFaces[machineProfileFaceIndex] is null)
            return [];

        return [machineProfileFaceIndex];
    }

    private static bool TryGetPlane(Brep face, out Plane plane)
    {
        plane = Plane.Unset;
        // On these early exits, and when the surface is not planar, plane stays Plane.Unset.
        if (face is null || !face.IsValid || face.Surfaces.Count != 1)
            return false;

        var surface = face.Surfaces[0];
        return surface.IsPlanar() && surface.TryGetPlane(out plane);
    }

    private static Curve? ProjectToTargetFace(Curve curve, Plane targetPlane)
    {
        // The projection can return null, which GetEffects treats as no cut for that face.
        return Curve.ProjectToPlane(curve, targetPlane);
    }
}

/// <summary>
/// ProfileFaceIndex indexes the profileFaces list passed to GetEffects, and Curve lies in that
/// face's plane.
/// </summary>
public sealed record MemberBrepCut(int ProfileFaceIndex, Curve Curve) : MemberBrepOperationEffect;
