/*
 * Builds a box header pack on a pack face: a horizontal member along each of the two parallel
 * sides, plus two vertical members between them, set apart on either side of the region plane. The
 * constructor derives Height from the vertical member type. Execute first makes sure both member
 * types are in the active project, then places the side members, then places the vertical members
 * on the overlap of the two sides. Pack.Execute runs last to tag and inhibit the face.
 */
using STUDIO.Core.Evaluation;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Conditions.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.Packs
{
    [Serializable]
    [JsonDerivedType(typeof(BoxPack), "RenraNex.Regions.Strategies.Face.Packs.BoxPack")]
    public class BoxPack : Pack
    {
        public MemberBuilder VerticalMemberBuilder { get; set; }

        public MemberBuilder HorizontalMemberBuilder { get; set; }

        [JsonConstructor]
        public BoxPack()
        {
        }

        /// <summary>
        /// Reads the vertical member type from the active project, so that type must already be
        /// there when this runs.
        /// </summary>
        public BoxPack(MemberBuilder verticalMemberBuilder, MemberBuilder horizontalMemberBuiler)
            : base()
        {
            Name = "BoxHeader";
            VerticalMemberBuilder = verticalMemberBuilder;
            HorizontalMemberBuilder = horizontalMemberBuiler;

            var vmt = RenraNexProject.ActiveProject.MemberTypes[verticalMemberBuilder.MemberTypeId];

            // Header height is one vertical member width plus two material thicknesses; for
            // example a width of 3.5 and thickness 0.5 give 4.5. A vertical member type that is not
            // a StudMemberType adds no thickness.
            Height = vmt.Width + (2 * ((vmt as StudMemberType)?.MaterialThickness ?? 0.0));
        }

        public override void Execute(PackFace packFace, Region region)
        {
            // Both types are added before the horizontal member type is looked up in the active
            // project below, which depends on it being present.
            AddMemberTypeToActiveProject(VerticalMemberBuilder.MemberTypeId);
            AddMemberTypeToActiveProject(HorizontalMemberBuilder.MemberTypeId);

            var connectionInhibitor = new ConnectionInhibitor(true, true, true, false) { OtherEdges = new OccursAtEndPoint() };
            CreateMemberOnSide(region, packFace.StartSide, HorizontalMemberBuilder, connectionInhibitor);
            CreateMemberOnSide(region, packFace.FarSide, HorizontalMemberBuilder, connectionInhibitor);

            var horizontalMemberType = RenraNexProject.ActiveProject.MemberTypes[HorizontalMemberBuilder.MemberTypeId];
            var startSideHalfedges = GetContinuousColinearHalfedges(packFace.StartSide);
            var startSideLine = Line2d.CreateBooleanUnion(startSideHalfedges.Select(e => e.ToLine2d())).First();
            var farSideHalfedges = GetContinuousColinearHalfedges(packFace.FarSide);
            var farSideLine = Line2d.CreateBooleanUnion(farSideHalfedges.Select(e => e.ToLine2d())).First();
            // Each side is first merged into one line over its colinear run. The vertical members
            // follow the boolean intersection of these two lines; when it is null none are made,
            // though the face still receives the empty list.
            var faceSectionLine = Line2d.CreateBooleanIntersection(new[] {startSideLine, farSideLine });

            var verticalMembers = new List<Member>();
            if(faceSectionLine != null)
            {
                // Shifts by half the header height along the negated normal of the start side's
                // direction, moved into 3D through the region plane.
                var faceHalfHeadderHeight = (startSideLine.Direction.GetNormal().Normalized()*(Height/-2.0)).To3d(region.Plane).ToTriple();
                // Distance off the plane along its Z axis. For a width of 3.5 and a thickness of
                // 0.5 this is 1.75 - 0.5 = 1.25; a type that is not a StudMemberType subtracts
                // nothing.
                var positiveOffset = (horizontalMemberType.Width / 2.0) - ((horizontalMemberType as StudMemberType)?.MaterialThickness ?? 0.0);
                var offsetTransforms = new List<Triple>()
                {
                    region.Plane.Z.Normalized() * positiveOffset,
                    region.Plane.Z.Reverse().Normalized() * positiveOffset,
                };

                foreach(var offsetTransform in offsetTransforms)
                {
                    var headerTransform = Transform.CreateTranslation(faceHalfHeadderHeight+offsetTransform);
                    var verticalLine = faceSectionLine.Duplicate().To3d(region.Plane);
                    verticalLine.Transform(headerTransform);

                    var member = new Member(verticalLine, "M");
                    // Each member's normal is the reverse of its own offset, so both vertical
                    // members point back toward the region plane.
                    member.Normal = offsetTransform.Reverse();
                    member.MemberTypeId = VerticalMemberBuilder.MemberTypeId;
                    member.Priority = VerticalMemberBuilder.Priority;

                    verticalMembers.Add(member);
                }
            }
            region.AddMembersOnFace(packFace.Face, verticalMembers);

            base.Execute(packFace, region);
        }

        public override void Scale(double factor)
        {
            Height *= factor;
        }
    }
}
