/*
 * Runs a truss fill inside a pack band: Execute hands the band's face to the fill, then the base
 * Pack handling inhibits the face (if flagged) and tags it. Unlike member-based packs, Height is
 * given by the caller, not derived from member types.
 */
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Component;
using RenraNex.Regions.Strategies.Face;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Packs
{
    [Serializable]
    [JsonDerivedType(typeof(TrussPack), "RenraNex.Regions.Strategies.Packs.TrussPack")]
    public class TrussPack : Pack
    {
        public TrussFill TrussStrategy { get; set; }

        [JsonConstructor]
        public TrussPack()
        {
        }

        public TrussPack(TrussFill trussStrategy, double height) : base()
        {
            this.Name = "Truss";
            this.TrussStrategy = trussStrategy;
            this.Height = height;
        }

        public override void Execute(PackFace packFace, IRegionBuilder rb)
        {
            TrussStrategy.Execute(packFace.Face, rb);
            base.Execute(packFace, rb);
        }

        /// <summary>
        /// Both the pack Height and the fill are scaled by the same factor.
        /// </summary>
        public override void Scale(double factor)
        {
            base.Scale(factor);
            TrussStrategy.Scale(factor);
        }
    }
}
