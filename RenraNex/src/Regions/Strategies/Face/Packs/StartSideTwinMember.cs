/*
 * Wraps another pack and then adds one shared member along the start side of the packed face.
 * After the base pack runs, it collects the straight run of half-edges along the start side, takes
 * their twins that lie on non-void faces, merges those into a single line and builds one member on
 * it in the region plane. That one member is attached to each twin half-edge.
 */
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Members;
using System;
using System.Linq;

namespace RenraNex.Regions.Strategies.Face.Packs
{
    [Serializable]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(StartSideTwinMember), "RenraNex.Regions.Strategies.Face.Packs.StartSideTwinMember")]
    public class StartSideTwinMember : Pack
    {
        public IPack BasePack { get; set; }
        public MemberBuilder MemberBuilder { get; set; }

        public StartSideTwinMember(IPack basePack, MemberBuilder memberBuilder)
        {
            BasePack = basePack;
            MemberBuilder = memberBuilder;
            // Height is copied from the base pack once, when the object is built.
            this.Height = BasePack.Height;
        }

        public override void Execute(PackFace packFace, Region region)
        {
            this.BasePack.Execute(packFace, region);

            // A deferred query, so it is evaluated again by both the union and the loop below.
            var colinearHEGroup = GetContinuousColinearHalfedges(packFace.StartSide).Select(he => he.Twin).Where(twin => !twin.IncidentFace.IsVoid);
            // Only the first line of the union is used, and First throws if no twin on a non-void
            // face remains.
            var line = Line2d.CreateBooleanUnion(colinearHEGroup.Select(e => e.ToLine2d()), null).First();
            var member = Utility.RegionHelpers.BuildMemberOnLine2d(this.MemberBuilder, line, region.Plane);
            foreach (var twin in colinearHEGroup)
            {
                region.AddMemberOnHalfedge(twin, member);
            }
        }

        public override void Scale(double factor)
        {
            base.Scale(factor);
            this.BasePack.Scale(factor);
        }
    }
}
