using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Modifiers;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Regions.Utility;
using RenraNex.Stud.MemberTypes;
using RenraNex.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Packs
{
    /// <summary>
    /// Defines a pack where a member is added at each of its extents inset by a set amount, and closes the wall with a 
    /// perpendicular member
    /// Top-down example where sides represent the top and bottom of a wall
    ///        |  o  o  o  o   |  o  o  o   |  o  o  o o   |
    ///        |  o  o  o  o   |  o  o  o   |  o  o  o o   |
    ///        |  o  o  o  o   |  o  o  o   |  o  o  o o   |
    ///        |  o  o  o  o   |  o  o  o   |  o  o  o o   |
    ///        |  o  o  o  o   |  o  o  o   |  o  o  o o   |
    ///        |  o  o  o  o   |  o  o  o   |  o  o  o o   |
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(BoxPack), "RenraNex.Regions.Strategies.Packs.BoxPack")]
    public class BoxPack : Pack
    {
        public MemberSetup MemberSetup { get; set; }

        /// <summary>
        /// Depth can be set absolutely (IE 3.5 represents 3.5 inches)
        /// </summary>
        public double? Depth { get; set; }

        [JsonConstructor]
        public BoxPack()
        {
        }

        public BoxPack(MemberSetup memberSetup)
        {
            this.Name = "Box";
            this.MemberSetup = memberSetup;
            // Throws if the member type id is not in the active project, and a type that is not a
            // StudMemberType adds no material thickness.
            var m = RenraNexProject.ActiveProject.MemberTypes[memberSetup.MemberTypeId];
            // Height is the width of the longest member we are inserting, which is the closing member plus twice the 
            // material thickness (which we'll subtract away during creation)
            Height = m.Width + 2.0 * ((m as StudMemberType)?.MaterialThickness ?? 0.0);
        }

        public override void Execute(PackFace packFace, IRegionBuilder rb)
        {
            this.AddMemberTypeToActiveProject(MemberSetup.MemberTypeId);
            var sideA = Line2d.CreateBooleanUnion(packFace.SideA.GetContinuousColinearHalfedges()
                .Select(e => e.ToLine2d())).First();
            var sideB = Line2d.CreateBooleanUnion(packFace.SideB.GetContinuousColinearHalfedges()
                .Select(e => e.ToLine2d())).First();
            // The outer lines won't join so we need to intersect for the point of the tips
            var tips = Line2d.CreateBooleanIntersection(new[] { sideA, sideB });
            // With no intersection between the two sides there are no tips, so no closing members
            // are added, but the face is still marked by the base call.
            if (tips != null)
            {
                // Moves the closing members half the pack height toward the inside of side A, so
                // they sit on the band's centerline rather than on side A.
                var offsetSide = (sideA.Direction.GetNormal().Normalized() * (Height / -2.0)).To3d(rb.Region.Plane);
                // Depth is computed once and used for both seeds, so the two closing members sit
                // at equal distances on either side of the plane.
                var depth = this.GetDepth(rb);
                var seeds = new List<(Vector3d SeedOffset, Vector3d Normal)>(2);
                var normal = rb.Region.Plane.Z.Normalized();
                var rnormal = rb.Region.Plane.Z.Reverse().Normalized();
                // One seed goes up the plane normal with a downward-facing member and the other
                // goes down with an upward-facing member, giving a closing member at each face of
                // the wall.
                seeds.Add((normal * depth, new Vector3d(0, 0, -1)));
                seeds.Add((rnormal * depth, new Vector3d(0, 0, 1)));
                foreach (var seed in seeds)
                {
                    var seedOffset = seed.SeedOffset;
                    var normal3d = seed.Normal;
                    // duplicate b/c we don't want to keep modifying tips
                    var closeBox = tips.Duplicate();
                    var mods = new List<IMemberModifier>
                    {
                        new TransformMember(Transform.CreateTranslation(offsetSide + seedOffset)),
                        new PropertyOverride()
                        {
                            Normal = normal3d,
                            YJustification = YJustification.Bottom
                        }
                    };
                    MemberSetup.BuildAndAdd(closeBox, rb, mods);
                }
            }

            // Runs last so the face is inhibited and tagged only after the members are added.
            base.Execute(packFace, rb);
        }

        /// <summary>
        /// Since in our example, the sides represent the top and bottom of the wall,
        /// we need to ensure that the depth that the member is placed is at the correct depth
        /// We'll base it off the member type width - offset (if material member type) - an optional depth offset
        /// Or use an overriding value if one is defined
        /// </summary>
        private double GetDepth(IRegionBuilder rb)
        {
            if (this.Depth.HasValue)
            {
                // Divide by 2 because depth is the amount the member is moved relative to the top of the wall plate (which is offset bcu it is drawn as a centerline)
                return this.Depth.Value / 2.0;
            }

            var project = RenraNexProject.ActiveProject;
            // Get the member type
            var memberType = rb.MemberTypes.FirstOrDefault() ??
                             project.MemberTypes[MemberSetup.MemberTypeId] ??
                             project.MemberTypes.GetDefaultItems().FirstOrDefault();
            // Returns zero when no member type can be found, which leaves both closing members in
            // the region plane.
            if (memberType == null)
            {
                return 0;
            }

            // For example, a width of 3.5 and a material thickness of 0.25 give a depth of 1.5.
            var depth = memberType.Width / 2;
            if (memberType is StudMemberType studmt)
            {
                // depth is reduce due to the centerline being the interior of the framemember
                depth -= studmt.MaterialThickness;
            }

            return depth;
        }

        /// <summary>
        /// Depth is not scaled, so an absolute Depth keeps its value when units change.
        /// </summary>
        public override void Scale(double factor)
        {
            base.Scale(factor);
        }
    }
}
