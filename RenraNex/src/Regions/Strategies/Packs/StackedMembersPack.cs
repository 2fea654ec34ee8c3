using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.Projects;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Modifiers;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Packs
{
    /// <summary>
    /// Draws multiple members stacked directly on top of one another with no boards in between,
    /// where the outermost members follow the continuous colinear halfedges.
    /// The middle members are sandwiched between them, where the end of the middle member is a 
    /// perpendicular plumbed member at the ends of the top and bottom plates
    /// Example
    ///        |  o  o  o o   |  o  o  o   |  o  o  o o   |
    ///        |  o  o  o o   |  o  o  o   |  o  o  o o   |
    ///        |  o  o  o o   |  o  o  o   |  o  o  o o   |
    ///        |  o  o  o o   |  o  o  o   |  o  o  o o   |
    ///        |  o  o  o o   |  o  o  o   |  o  o  o o   |
    ///        |  o  o  o o   |  o  o  o   |  o  o  o o   |
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(StackedMembersPack), "RenraNex.Regions.Strategies.Packs.StackedMembersPack")]
    public class StackedMembersPack : Pack
    {
        public List<MemberSetup> MemberSetups { get; set; }

        /// <summary>
        /// Gap between the members we place. 0 would indicate members are touching. A positive number means space between members.
        /// </summary>
        public double GapBetweenMembers { get; set; }

        [JsonConstructor]
        public StackedMembersPack()
        {
        }

        public StackedMembersPack(List<MemberSetup> memberSetups, double gapBetweenMembers)
        {
            this.Name = "StackedMembers";

            // At least two setups are required, since the first and last members form the two
            // sides of the pack.
            if (memberSetups == null || memberSetups.Count < 2 )
            {
                throw new ArgumentException(null, nameof(memberSetups));
            }

            this.MemberSetups = memberSetups;
            this.GapBetweenMembers = gapBetweenMembers;
            var totalHeight = 0.0;
            // The last member is drawn on side B's twin, outside the band, so its height does not
            // widen the band.
            for (int i = 0; i < this.MemberSetups.Count - 1; i++) // dont include height of last member
            {
                var memberType = RenraNexProject.ActiveProject.MemberTypes[memberSetups[i].MemberTypeId];
                totalHeight += memberType.Height + this.GapBetweenMembers;
            }
            this.Height = totalHeight;
        }

        public override void Execute(PackFace packFace, IRegionBuilder rb)
        {
            for (var i = 0; i < this.MemberSetups.Count; i++)
            {
                var memberSetup = this.MemberSetups[i];
                if (i == 0)
                {
                    // First member is the side of the pack itself on updated cells
                    var mod = new ExtendToContinuousColinearEdges();
                    // The first member lies on side A and extends along its colinear run.
                    memberSetup.BuildAndAdd(packFace.SideA, rb, new List<IMemberModifier>(1) { mod});
                }
                else if (i == this.MemberSetups.Count-1)
                {
                    // Mark the sides on the other side of our cell as inhibited (unupdated) because we draw onto them here.
                    foreach(var he in packFace.SideB.GetContinuousColinearHalfedges())
                    {
                        // Side B's edges are inhibited before drawing, so later steps do not place
                        // members over this last member.
                        rb.InhibitComponent(he);
                    }
                    // Last member boldly draws all the way past the last member
                    memberSetup.BuildAndAdd(packFace.SideB.Twin, rb, new List<IMemberModifier>(1) { new ExtendToContinuousColinearEdges() });
                }
                else
                {
                    // Draw from sidea, offsetting by add height of any members prior to this one normally
                    var ray = new Ray2d(packFace.SideA.ToLine2d().PointAtParameter(0.5), packFace.SideA.ToVector() );
                    var offsetAmount = this.GetOffsetAtIndex(i);
                    // Each middle member starts from the midpoint of side A, offset by the heights
                    // and gaps of the members before it; it is skipped when the ray misses the
                    // subdivision.
                    var intersection = new RayPSubIntersection(ray.Duplicate().Offset(-offsetAmount), rb.PSub).GetIntersectionLine(new SpanOrigin());
                    if(intersection != null)
                    {
                        memberSetup.BuildAndAdd(intersection, rb, new List<IMemberModifier>());
                    }
                }
            }
            base.Execute(packFace, rb);
        }

        /// <summary>
        /// For example, heights of 1.5 and 1.5 with a gap of 0.5 give offset 2.0 at index 1 and 4.0
        /// at index 2.
        /// </summary>
        private double GetOffsetAtIndex(int index)
        {
            var offset = 0.0;
            for(var i = 0; i < index; i++)
            {
                var memberSetup = this.MemberSetups[i];
                var memberType = RenraNexProject.ActiveProject.MemberTypes[memberSetup.MemberTypeId];
                offset += memberType.Height + this.GapBetweenMembers;
            }
            return offset;
        }

        public override void Scale(double factor)
        {
            base.Scale(factor);
            // The gap is a length, so it scales with the height; member type sizes are not changed
            // here.
            this.GapBetweenMembers *= factor;
        }
    }
}
