/*
 * Base class for assemblies: a group of members in a parent structure, referenced by Guid. The
 * protected constructor gives each new instance its own Id and a colour. GetMembers looks each id
 * up in Parent's members and drops any null results. A null Parent therefore yields an empty list,
 * while a null MemberIds yields null. GetBoundingBox unions the members' boxes in the given plane,
 * or returns null when GetMembers returned null.
 */
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.Core.Visualization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Assemblies
{
    /// <summary>
    /// Provides a base implementation for assemblies.
    /// </summary>
    [Serializable]
    [JsonConverter(typeof(DiscriminatedConverter<IAssembly>))]
    public abstract class Assembly<TSelf> : RenraNexObject, IAssembly<TSelf>
        where TSelf : Assembly<TSelf>
    {
        /// <inheritdoc />
        [JsonIgnore]
        public virtual Structure Parent { get; set; }

        /// <inheritdoc />
        [JsonInclude]
        public virtual List<Guid> MemberIds { get; set; }

        /// <summary>
        /// Each constructed instance gets a new Guid and takes the next colour from the shared
        /// global generator.
        /// </summary>
        protected Assembly()
        {
            Id = Guid.NewGuid();
            Color = ColorGenerator.GlobalGenerator.Next();
        }

        /// <summary>
        /// The explicit interface member forwards to the typed Duplicate, so callers working
        /// through IAssembly still get the derived assembly type.
        /// </summary>
        IAssembly IAssembly.Duplicate()
            => Duplicate();

        public abstract TSelf Duplicate();
        public abstract void Transform(Transform transform);
        public abstract bool CanAdd(Member member);

        /// <inheritdoc />
        public List<Member> GetMembers()
                    => MemberIds?.Select(i => Parent?.Members[i]).Where(m => m is not null).ToList();

        /// <inheritdoc/>
        public Box GetBoundingBox(Plane plane)
            => GetMembers()?.Select(m => m.GetBoundingBox(plane)) is IEnumerable<Box> boundingBoxes
            ? Box.Union(boundingBoxes)
            : null;
    }
}
