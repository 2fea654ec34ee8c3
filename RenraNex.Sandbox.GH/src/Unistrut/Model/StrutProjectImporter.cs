/*
 * Turns a strut project spec into one Structure per assembly, creating the profile's offset
 * members for every member spec and attaching punch operations to them. For each member, the
 * punches that meet its axis are found first, then each offset member shifts those punches by its
 * own translation and adds the shifted copies to a list shared across the assembly, dropping
 * near-duplicates. After all members exist, the structure and its Frame are built, and the
 * collected punches are applied last as one composite change over the structure's members. The
 * Tolerance property drives every distance, coplanarity and duplicate test.
 */
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Results;
using RenraNex.Assemblies;
using RenraNex.Changes.Members;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Sandbox.GH.Unistrut.Model.Spec;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Linq;
using Operation = RenraNex.Operations.Machine1dPunch;

namespace RenraNex.Sandbox.GH.Unistrut.Model
{
    public class StrutProjectImporter
    {
        /// <summary>
        /// Supplies, per profile name, the set of relative members that make up that profile's
        /// offset members.
        /// </summary>
        private readonly UnistrutLibrary _library;

        /// <summary>
        /// Shared by the axis hit tests, the punch duplicate test, the plane intersection and each
        /// AddOperation, so it must be set before Import is called.
        /// </summary>
        public double Tolerance { get; set; } = 0.1;
        public StrutProjectImporter(UnistrutLibrary library)
        {
            _library = library;
        }
        
        public List<Structure> Import(StrutProjectSpec projectSpec)
        {
            return projectSpec.Assemblies
                .Select(Import)
                .ToList();
        }

        private Structure Import(AssemblySpec assemblySpec)
        {
            // Accumulates translated punches from every member of the assembly and is filled in
            // place by the member imports.
            var allPunches = new List<PunchSpec>();
            var allMembers = new List<Member>();

            foreach (var memberSpec in assemblySpec.Members)
            {
                allMembers.AddRange(Import(memberSpec, assemblySpec.Punches, ref allPunches));
            }

            var memberIds = allMembers.Select(m => m.Id).ToList();


           // The frame is created after the members because each member needs the frame's Id as
           // its AssemblyId.
           var assembly = new Frame()
            {
                Name = assemblySpec.Name,
                MemberIds = memberIds,
                Plane = Plane.XY
            };

            allMembers.ForEach(m =>
            {
                m.AssemblyId = assembly.Id;
            });

            // Built from the members and their type ids, with empty Guid and connection
            // collections.
            Structure structure = new Structure(
                allMembers,
                allMembers.Select(m => m.MemberTypeId),
                Array.Empty<Guid>(),
                Array.Empty<RenraNex.Connections.Connection>()
                )
            { Name = assemblySpec.Name
            };

            structure.Assemblies.Add(assembly);
            assembly.Parent = structure;

            // Punches are applied only after the structure holds all its members, so each punch
            // can reach every member it intersects.
            Import(allPunches).Apply(structure);

            return structure;
        }

        private List<Member> Import(MemberSpec memberSpec, List<PunchSpec> originalPunches, ref List<PunchSpec> transformedPunches)
        {
            // Punches are tested against the spec's untranslated axis; each offset member then
            // carries translated copies of only these punches.
            var punches = originalPunches
                .Where(p => DoesIntersect(memberSpec, p))
                .ToList();

            var members = new List<Member>();

            // One Member is produced per relative member of the profile setup, so a profile with
            // two relative members doubles the member count.
            foreach (var relativeMember in _library.GetSetup(memberSpec.Profile).RelativeMembers)
            {
                var member = CreateRelativeMember(memberSpec, relativeMember, punches, ref transformedPunches);
                members.Add(member);
            }
            return members;
        }

        private bool DoesIntersect(MemberSpec member, PunchSpec punch)
        {
            // A point or curve counts when within Tolerance of the axis, and a plane when the
            // curve-plane intersection reports a hit; any other intersector type never matches, so
            // that punch is not attached to this member.
            return punch.Intersector switch
            {
                Point3d p => member.Axis.DistanceTo(p) <= Tolerance,
                Curve l => l.DistanceTo(member.Axis) <= Tolerance,
                Plane p => CurvePlane.Intersect(member.Axis, p, Tolerance, Tolerance, out List<Curve3dHit> hits),
                _ => false,
            };
        }

        /// <summary>
        /// Two punches are the same when their types match and their intersectors lie on each
        /// other within tolerance.
        /// </summary>
        private bool IsSamePunch(PunchSpec a, PunchSpec b)
        {
            return Equals(a.PunchType, b.PunchType) && (a.Intersector, b.Intersector) switch
            {
                (Point3d p, Point3d q) => p.DistanceTo(q) <= Tolerance,
                (Curve l, Curve k) => l.Start.DistanceTo(k.Start) <= Tolerance && l.End.DistanceTo(k.End) <= Tolerance,
                (Plane p, Plane q) => p.IsCoplanar(q, Tolerance),
                _ => false,
            };
        }

        private Member CreateRelativeMember(MemberSpec memberSpec, RelativeMember relativeMember, List<PunchSpec> originalPunches, ref List<PunchSpec> transformedPunches)
        {
            // The relative member's origin and normal are given in this profile plane and
            // converted to world vectors here.
            var memberPlane = GetProfilePlane(memberSpec);
            // The axis is duplicated so that translating it leaves the spec's axis unchanged for
            // the next relative member.
            var axis = (Line)memberSpec.Axis.Duplicate();
            var translation = Transform.CreateTranslation(relativeMember.Origin.To3d(memberPlane));

            axis.Transform(translation);
            var normal = relativeMember.Normal.To3d(memberPlane);

            var member = new Member(axis, memberSpec.Name, normal)
            {
                MemberTypeId = relativeMember.MemberTypeId,
                XJustification = relativeMember.XJustification,
                YJustification = relativeMember.YJustification
            };

            member.Attributes.Add("Profile", memberSpec.Profile);

            // Tags are stored only when non-empty, while Profile is always stored.
            if (!string.IsNullOrEmpty(memberSpec.Tags))
            {
                member.Attributes.Add("Tags", memberSpec.Tags);
            }

            // Each punch is shifted by the same translation as this member, so it still meets the
            // offset member; a copy is added unless the same punch is already in the list.
            foreach (var punchSpec in originalPunches)
            {
                // move intersector with translation

                var intersector = punchSpec.Intersector switch
                {
                    Point3d p => (IGeometry3d)p.Duplicate(),
                    Curve l => (IGeometry3d)l.Duplicate(),
                    Plane p => (IGeometry3d)p.Duplicate(),
                    _ => throw new Exception("Unsupported intersector type.")
                };

                // For example, a point punch at (5,0,0) under a translation of (0,0,2) becomes
                // (5,0,2).
                intersector.Transform(translation);

                var transformedSpec = new PunchSpec(intersector, punchSpec.PunchType);
                // If two relative members yield the same translation, the second copy of a punch
                // lies within Tolerance of the first and is skipped, so each punch position is
                // applied once.
                if (!transformedPunches.Any(t => IsSamePunch(t, transformedSpec)))
                {
                    transformedPunches.Add(transformedSpec);
                }
            }

            return member;
        }

        private Plane GetProfilePlane(MemberSpec memberSpec)
        {
            var xAxis = memberSpec.ProfileYAxis;
            // The reversed unit direction of the axis serves as the third axis, crossed with the
            // spec's ProfileYAxis.
            var zAxis = (memberSpec.Axis.Direction.Normalized()).Reverse();
            var yAxis = xAxis.Cross(zAxis);

            // The cross product and ProfileYAxis are passed to the Plane constructor in that
            // order, with the axis start as origin.
            return new Plane(memberSpec.Axis.Start, yAxis, xAxis);
        }

        private IChange<Structure> Import(List<PunchSpec> punchSpecs)
        {
            // One AddOperation per punch is combined into a single change and wrapped so it
            // applies to the structure's members.
            return new MembersProxy(new CompositeChange<Member>(punchSpecs.Select(Import).ToList()));
        }

        private AddOperation Import(PunchSpec punchSpec)
        {
            var geometry = punchSpec.Intersector;
            // The intersector type follows the punch geometry; any other geometry throws, as in
            // CreateRelativeMember.
            IMemberIntersector intersector = geometry switch
            {
                Point3d p => new PointMemberIntersector(p),
                Curve c => new CurveMemberIntersector(c),
                Plane p => new PlaneMemberIntersector(p),
                _ => throw new Exception("Unsupported intersector type.")
            };

            return new AddOperation(
                new Operation(punchSpec.PunchType, 0, RenraNex.Operations.OperationSource.User, Guid.Empty), 
                intersector, 
                Tolerance); // does not filter for intersection. purely filters the bounds matches here.
            
        }

    }
}
