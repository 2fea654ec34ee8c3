using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Face;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Packs.Decorators
{
    /// <summary>
    /// Due to the output from a same anchor shape having a facedecs reference to the original anchor shape we run into issues with
    /// traversing faces after offsetting. Using a decorator pack that understands the decorator strategy can solve it. 
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(FaceDecorator), "RenraNex.Regions.Strategies.Packs.Decorators.FaceDecorator")]
    public class FaceDecorator : PackDecoratorBase
    {
        public IEnumerable<IFaceStrategy> Strategies { get; set; }

        public FaceDecorator(IPack childPack, IEnumerable<IFaceStrategy> strategies):
            base(childPack)
        {
            this.Strategies = strategies;
        }

        public override void Execute(PackFace packFace, IRegionBuilder rb)
        {
            // The face strategies run before the child pack, so they see the face before the pack
            // inhibits it.
            foreach (var strategy in Strategies)
            {
                strategy.Execute(packFace.Face, rb);
            }
            base.Execute(packFace, rb);
        }
    }
}
