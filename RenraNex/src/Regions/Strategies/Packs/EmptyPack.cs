/*
 * Reserves a band of the given height but adds no members, so executing it only inhibits (if
 * flagged) and tags the face.
 */
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Packs
{
    [Serializable]
    [JsonDerivedType(typeof(EmptyPack), "RenraNex.Regions.Strategies.Packs.EmptyPack")]
    public class EmptyPack : Pack
    {
        public EmptyPack(double height) : base()
        {
            this.Name = "Empty";
            this.Height = height;
        }
    }
}
