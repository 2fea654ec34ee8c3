/*
 * Wraps another pack: it runs that pack, then adds one extra member along the twins of the face's
 * far side, which lie on the other side of that edge run. Height is copied from the wrapped pack
 * at construction, and Scale scales both this pack and the wrapped one so they stay in step.
 */
using STUDIO.Core.Evaluation;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Members;
using RenraNex.Regions.Utility;
using System;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.Packs
{
    [Serializable]
    [JsonDerivedType(typeof(FarSideTwinMember), "RenraNex.Regions.Strategies.Face.Packs.FarSideTwinMember")]
    public class FarSideTwinMember : Pack
    {
        public IPack BasePack { get; set; }

        public MemberBuilder MemberBuilder { get; set; }

        public FarSideTwinMember(IPack basePack, MemberBuilder memberBuilder)
            : base()
        {
            BasePack = basePack;
            MemberBuilder = memberBuilder;
            Height = BasePack.Height;
        }

        public override void Execute(PackFace packFace, Region region)
        {
            // The wrapped pack runs first, so its members and face marks exist before the twin
            // member is added.
            BasePack.Execute(packFace, region);

            var farSideHalfedges = GetContinuousColinearHalfedges(packFace.FarSide).Select(he => he.Twin);
            var farSideLine = Line2d.CreateBooleanUnion(farSideHalfedges.Select(e => e.ToLine2d())).First();
            var member = RegionHelpers.BuildMemberOnLine2d(MemberBuilder, farSideLine, region.Plane);

            foreach (var halfedge in farSideHalfedges)
            {
                region.AddMemberOnHalfedge(halfedge, member);
            }
        }

        public override void Scale(double factor)
        {
            base.Scale(factor);
            BasePack.Scale(factor);
        }
    }
}
