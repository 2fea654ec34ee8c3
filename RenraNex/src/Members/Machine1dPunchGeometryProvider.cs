/*
 * Turns a one-dimensional punch operation on a member into 3D curves. The abstract provider first
 * resolves the punch machine and punch type through TryGetMemberMachineAndPunchType, and then asks
 * a subclass for a machine profile polyline. MachineProfileOperationGeometry then places each of
 * the punch type's 2D shapes on one segment (face) of that polyline. It maps the shape onto the
 * member at the operation's axis parameter and collects one curve per placed shape. The static
 * resolver and Create are also used by MemberProfileMachine1dPunchGeometryProvider, which takes
 * the profile from the member type itself.
 */
using STUDIO.Core.Geometry;
using RenraNex.Machines;
using RenraNex.Operations;
using System;
using System.Collections.Generic;

namespace RenraNex.Members
{
    public abstract class Machine1dPunchGeometryProvider : IOperationGeometryProvider
    {

        /// <summary>
        /// The cast to IMachine1dPunch cannot fail here, because TryGetMemberMachineAndPunchType
        /// returns false for any other operation, and &amp;&amp; stops before the abstract check
        /// runs.
        /// </summary>
        public bool CanProvide(Member member, IOperation operation)
        {
            return member.MemberType != null &&
                TryGetMemberMachineAndPunchType(member, operation, out IPunchMachine1d machine, out IMachine1dPunchType punchType) &&
                CanProvide(member, member.MemberType, machine, (IMachine1dPunch)operation, punchType);
        }

        public IEnumerable<IOperationGeometry> GetGeometry(Member member, IOperation operation)
        {
            // When any prerequisite is missing, GetGeometry returns an empty sequence instead of
            // throwing, so callers can skip the operation.
            if (member.MemberType == null
                || !(operation is IMachine1dPunch punch)
                || !TryGetMemberMachineAndPunchType(member, operation, out IPunchMachine1d machine, out IMachine1dPunchType operationType))
            {
                return Array.Empty<IOperationGeometry>();
            }

            Polyline machineProfile = CreateMachineProfile(member, member.MemberType, machine);
            // A subclass can return null to say it has no profile for this member, and that also
            // yields no geometry.
            if (machineProfile == null)
            {
                return Array.Empty<IOperationGeometry>();
            }

            return MachineProfileOperationGeometry.Create(member, member.MemberType, punch, operationType, machineProfile);
        }

        protected abstract bool CanProvide(Member member, IMemberType memberType, IPunchMachine1d machine, IMachine1dPunch operation, IMachine1dPunchType operationType);

        protected abstract Polyline CreateMachineProfile(Member member, IMemberType memberType, IPunchMachine1d machine);

        /// <summary>
        /// Succeeds only when the member type's machine is an IPunchMachine1d and the punch is
        /// either unbound (empty MachineId) or bound to that same machine id. The punch type is
        /// looked up by operation name on that machine.
        /// </summary>
        internal static bool TryGetMemberMachineAndPunchType(Member member, IOperation operation, out IPunchMachine1d machine, out IMachine1dPunchType punchType)
        {
            machine = null;
            punchType = null;

            if (!(operation is IMachine1dPunch punch) || !(member.MemberType?.Machine is IPunchMachine1d resolvedMachine))
            {
                return false;
            }

            // For example, a punch bound to machine A on a member whose type uses machine B is
            // rejected, even when B defines an operation with the same name.
            if (punch.MachineId != Guid.Empty && punch.MachineId != member.MemberType.MachineId)
            {
                return false;
            }

            machine = resolvedMachine;
            punchType = resolvedMachine.GetOperation(operation.Name);
            // Falling back to the punch's own Type is allowed only for unbound punches. A bound
            // punch whose name is unknown to its machine fails.
            if (punchType == null && punch.MachineId == Guid.Empty)
            {
                punchType = punch.Type;
            }

            return punchType != null;
        }
    }

    internal static class MachineProfileOperationGeometry
    {
        /// <summary>
        /// Faces shorter than this are skipped before their direction is normalized, so
        /// near-zero-length segments never produce a placement.
        /// </summary>
        private const double FaceTolerance = 1e-3;

        internal static IEnumerable<IOperationGeometry> Create(Member member, IMemberType memberType, IOperation operation, IMachine1dPunchType operationType, Polyline machineProfile)
        {
            List<IOperationGeometry> geometry = new List<IOperationGeometry>();

            foreach (IFeatureFaceShape item in operationType.Shapes)
            {
                // Shapes that point at a face index outside the profile's segment list are dropped
                // without error, so the result can hold fewer curves than the punch type has
                // shapes.
                if (item.FaceIndex < 0 || item.FaceIndex >= machineProfile.Segments.Count)
                {
                    continue;
                }

                Line face = machineProfile.Segments[item.FaceIndex];
                if (face == null || face.Length < FaceTolerance)
                {
                    continue;
                }

                // The origin sits at FaceJustification along the face, then FaceOffset further
                // along the unit face direction. An offset of 2 moves it 2 units along the face.
                Point3d profilePoint = face.PointAtParameter(item.FaceJustification) + (face.Direction.Normalized() * item.FaceOffset);
                Vector3d profileFaceDirection = face.Direction.Normalized();
                Plane plane = CreateFacePlane(member, memberType, profilePoint, profileFaceDirection, operation.Location);
                ICurve curve = To3d(item.Shape, plane);
                geometry.Add(new MachineProfileOperationCurve3d(curve, item.FaceIndex));
            }

            return geometry;
        }

        private static Plane CreateFacePlane(Member member, IMemberType memberType, Point3d profilePoint, Vector3d profileFaceDirection, double parameter)
        {
            Point3d centerAxisPoint = member.Axis.PointAtParameter(parameter);
            Vector3d normalAtParameter = member.Axis.NormalAt(parameter);
            // The reversed direction gives normal × (−direction) = direction × normal, the same y
            // direction that MemberGeometryProvider uses, here normalized.
            Vector3d memberDirectionAtParameter = member.Axis.DirectionAtParameter(parameter).Normalized().Reverse();
            Vector3d yDirection = normalAtParameter.Cross(memberDirectionAtParameter).Normalized();

            // The offsets follow the enums' integer values. With Width 100, an X value of 0 gives
            // +50, 1 gives 0 and 2 gives −50. A Y value of 1 gives −Height/2.
            double heightOffset = (0 - (int)member.YJustification) * memberType.Height / 2;
            double widthOffset = (1 - (int)member.XJustification) * memberType.Width / 2;

            Point3d adjustedCenterPoint = centerAxisPoint + (normalAtParameter * heightOffset) + (yDirection * widthOffset);

            Plane targetPlane = new Plane(adjustedCenterPoint, yDirection, normalAtParameter);
            // The local frame has x along the face and y along world Z. It is then carried from
            // world coordinates into the target profile plane, so the shape's 2D y leaves the
            // profile plane.
            Plane sourcePlane = new Plane(profilePoint, profileFaceDirection, Vector3d.WorldZ);
            sourcePlane.Transform(Transform.CreateWorldToPlaneTransform(targetPlane));
            return sourcePlane;
        }

        /// <summary>
        /// Rectangles go through their polyline form. Any other 2D type throws
        /// NotImplementedException, which propagates out of Create and GetGeometry.
        /// </summary>
        private static ICurve To3d(IGeometry2d element, Plane plane)
        {
            return element switch
            {
                Rectangle2d r => r.ToPolyline2d().To3d(plane),
                Circle2d c => c.To3d(plane),
                Polyline2d p => p.To3d(plane),
                Line2d l => l.To3d(plane),
                PolyCurve2d p => p.To3d(plane),
                Arc2d a => a.To3d(plane),
                _ => throw new NotImplementedException("Unsupported 2D geometry type for extrusion to 3D"),
            };
        }

    }
}
