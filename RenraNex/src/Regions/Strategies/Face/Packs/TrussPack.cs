/*
 * Packs a face with a truss fill and then, when their builders are set, adds members along its
 * start side and far side. The truss strategy runs first on the pack face. The side members share
 * one connection inhibitor whose other-edge test is occurs-at-end-point. The base Pack's Execute
 * runs last, after the truss and side members exist. The parameterless constructor leaves
 * TrussStrategy null, so it must be set before Execute or Scale.
 */
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry;
using RenraNex.Conditions.Connections;
using RenraNex.Members;
using RenraNex.Regions.Utility;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.Packs
{
    [Serializable]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(TrussPack), "RenraNex.Regions.Strategies.Face.Packs.TrussPack")]
    public class TrussPack : Pack
    {
        public TrussFill TrussStrategy { get; set; }
        public MemberBuilder StartSideMemberBuilder { get; set; }
        public MemberBuilder FarSideMemberBuilder { get; set; }

        [JsonConstructor]
        public TrussPack() : base() {}

        public TrussPack(TrussFill trussStrategy, double height)
        {
            TrussStrategy = trussStrategy;
            Height = height;

        }

        public override void Execute(PackFace packFace, Region region)
        {
            TrussStrategy.Execute(packFace.Face, region);

            // One inhibitor instance is shared by both side members.
            var inhibitor = new ConnectionInhibitor(true, true, true, false)
            {
                OtherEdges = new OccursAtEndPoint()
            };

            // A null builder skips that side, so either, both or neither side member may be
            // created.
            if (StartSideMemberBuilder != null)
            {
                CreateMemberOnSide(region, packFace.StartSide, StartSideMemberBuilder, inhibitor);
            }

            if (FarSideMemberBuilder != null)
            {
                CreateMemberOnSide(region, packFace.FarSide, FarSideMemberBuilder, inhibitor);
            }

            base.Execute(packFace, region);
        }
        public override void Scale(double factor)
        {
            // Height and the truss strategy are scaled here without calling base.Scale; the side
            // member builders are not scaled.
            Height = Height * factor;
            TrussStrategy.Scale(factor);
        }
    }
}
