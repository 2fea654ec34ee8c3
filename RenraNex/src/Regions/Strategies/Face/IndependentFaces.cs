/*
 * Face strategy that puts a single face into its own independent face group in the region. The
 * JsonDerivedType discriminator lets it be read back polymorphically as a FaceStrategy.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Intersect.Subdivision;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Utility.Annotations;
using STUDIO.Core.Utility.Extensions;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face
{
    [Serializable]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(IndependentFaces), typeDiscriminator: "RenraNex.Regions.Strategies.Face.IndependentFaces")]
    public class IndependentFaces : FaceStrategy
    {
        public IndependentFaces()
        {
            Name = "Independent Faces";
        }

        public override void Execute(Face2d component, Region region)
        {
            // The group holds only this face's Id, so each call makes a separate one-face group.
            region.CreateIndependentFaceGroup(new HashSet<Guid>(new[] { component.Id }));
        }

       
        /// <summary>
        /// Does nothing here, so scaling leaves this strategy unchanged.
        /// </summary>
        public override void Scale(double factor) { }

       
    }
}
