/*
 * Provides punch geometry using the member type's own profile as the machine profile. Polylines
 * are used directly, rectangles are converted, and a line becomes a two-point polyline. Profiles
 * of any other type make the provider decline, and the shared resolver and Create do the rest.
 */
using STUDIO.Core.Geometry;
using RenraNex.Machines;
using RenraNex.Operations;
using System;
using System.Collections.Generic;

namespace RenraNex.Members
{
    public sealed class MemberProfileMachine1dPunchGeometryProvider : IOperationGeometryProvider
    {
        public bool CanProvide(Member member, IOperation operation)
        {
            // The profile conversion is tried here too, so CanProvide and GetGeometry agree on
            // which profile types are accepted.
            return member.MemberType != null
                && Machine1dPunchGeometryProvider.TryGetMemberMachineAndPunchType(member, operation, out IPunchMachine1d machine, out IMachine1dPunchType punchType)
                && ToPolyline(member.MemberType.Profile) != null
                && operation is IMachine1dPunch;
        }

        public IEnumerable<IOperationGeometry> GetGeometry(Member member, IOperation operation)
        {
            Polyline profile = ToPolyline(member.MemberType?.Profile);
            if (profile == null
                || !(operation is IMachine1dPunch punch)
                || !Machine1dPunchGeometryProvider.TryGetMemberMachineAndPunchType(member, operation, out IPunchMachine1d machine, out IMachine1dPunchType punchType))
            {
                return Array.Empty<IOperationGeometry>();
            }

            return MachineProfileOperationGeometry.Create(member, member.MemberType, punch, punchType, profile);
        }

        /// <summary>
        /// A line becomes a single-segment polyline, so only shapes with FaceIndex 0 can be placed
        /// on it.
        /// </summary>
        private static Polyline ToPolyline(ICurve profile)
        {
            return profile switch
            {
                Polyline polyline => polyline,
                Rectangle rectangle => rectangle.ToPolyline(),
                Line line => new Polyline(new List<Point3d> { line.Start, line.End }),
                _ => null
            };
        }
    }
}
