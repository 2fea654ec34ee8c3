/*
 * Lays out copies of a structure's planar assemblies side by side. Execute duplicates the
 * structure, drops its connections and any members outside the chosen assemblies, and moves each
 * remaining member by a transform from GenerateMemberTransforms. It then re-centres each assembly
 * plane on its moved members. The transforms come from two grid passes: one arranges the members
 * within each assembly, and one arranges those assembly grids.
 */
using RenraNex.Assemblies;
using RenraNex.Changes.Structures;
using RenraNex.Structures;
using RenraNex.Members;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Layout;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Transforms
{
    public class MemberArray
    {
        private Structure _structure;

        public Plane Plane { get; set; } = Plane.XY;

        public IEnumerable<Guid> AssemblyIds { get; set; } = new List<Guid>();

        public MemberArray(Structure structure)
        {
            _structure = structure;
            // The query is deferred, so it reads the structure's assemblies when AssemblyIds is
            // enumerated, not here.
            AssemblyIds = structure.Assemblies
                .Where(a => a is IPlanarAssembly)
                .Select(a => a.Id);
        }

        public Structure Execute()
        {
            // All work happens on a duplicate, so the source structure stays unchanged.
            var newStructure = _structure.Duplicate();
            newStructure.Connections.Clear();
            var assemblies = AssemblyIds
                .Select(id => newStructure.Assemblies[id])
                .Where(a => a is IPlanarAssembly)
                .Select(a => a as IPlanarAssembly);

            // Assemblies that are not selected lose their members here, leaving only the arranged
            // members behind.
            var memberIdsToExclude = newStructure.Assemblies
                .Where(a => !assemblies.Contains(a))
                .SelectMany(a => a.MemberIds);

            RemoveMembers.Execute(newStructure, memberIdsToExclude);

            var memberIdToTransform = GenerateMemberTransforms(assemblies);
            foreach (var member in newStructure.Members)
            {
                if (memberIdToTransform.TryGetValue(member.Id, out Transform transform))
                {
                    member.Transform(transform);
                }
            }

            foreach (IPlanarAssembly assembly in assemblies)
            {
                // This runs after the members move, so the bounding box and the new plane follow
                // the laid-out positions.
                var bounds = Box.CreateBoundingBox(assembly.GetMembers(), Plane).MakeCentered();
                assembly.Plane = bounds.BasePlane;
            }

            return newStructure;
        }

        public Dictionary<Guid, Transform> GenerateMemberTransforms(IEnumerable<IPlanarAssembly> assemblies)
        {
            var memberIdToTransform = new Dictionary<Guid, Transform>();
            var grids = new List<Grid>();
            foreach (IPlanarAssembly assembly in assemblies)
            {
                var gridItems = new List<GridItem>();
                // The grid holds duplicates, and their Id values key the transform map.
                var members = assembly.GetMembers().Select(m => m.Duplicate()).ToList();
                foreach (var member in members)
                {
                    // Each member is placed by a plane at its start point (t = 0), oriented from
                    // the member axis and the assembly normal.
                    var plane = GetAssemblyPlaneAlignedToMember(assembly, member, 0);
                    var item = new GridItem(member, plane);
                    gridItems.Add(item);
                }

                var grid = new Grid(gridItems)
                {
                    BasePlane = Plane,
                    XPadding = members.Max(m => m.MemberType.Height) * 2,
                    YPadding = 0,
                    ZPadding = 0,
                };
                grid.Compute();
                grids.Add(grid);

                foreach (var item in gridItems)
                {
                    if (item.Item is Member member)
                    {
                        memberIdToTransform.Add(member.Id, item.Transform);
                    }
                }
            }

            var gridItemsV = grids.Select(g => new GridItem(g, g.BasePlane)).ToList();
            var gridV = new Grid(gridItemsV)
            {
                BasePlane = Plane,
                XPadding = grids.Select(g => g.XPadding).Max() * 5,
                YPadding = 0,
                ZPadding = 0,
            };
            gridV.Compute();

            // Zip pairs assemblies with outer grid items by position, so it relies on both
            // following the same order.
            foreach (var pair in assemblies.Zip(gridItemsV, (a, i) => new { Assembly = a, Item = i }))
            {
                foreach (var memberId in pair.Assembly.MemberIds)
                {
                    // Composes the member's in-grid transform with the placement of its assembly's
                    // grid.
                    memberIdToTransform[memberId] *= pair.Item.Transform;
                }
            }

            return memberIdToTransform;
        }

        /// Get assembly plane aligned to member. Keep in mind that the assembly may have already been transformed
        /// 't' represents the parameter rather than the distance
        /// so t = 0 means start of member, 1 means the end of the member
        /// X axis is aligned to the neutral axis, Z axis is the cross product with the neutral axis and the assembly plane z
        private Plane GetAssemblyPlaneAlignedToMember(IPlanarAssembly assembly, Member member, double t)
        {
            var origin = member.Axis.PointAtParameter(t);
            var xAxis = member.Axis.DirectionAtParameter(0);
            var zAxis = assembly.Plane.Z;
            return new Plane(origin, xAxis.Cross(zAxis), xAxis);
        }
    }
}
