/*
 * Transforms members and returns their transforms keyed by Guid through an out dictionary, while
 * GetTransforms returns the same kind of dictionary as its result.
 */
using STUDIO.Core.Geometry;
using System;
using System.Collections.Generic;

namespace RenraNex.Members.Transforms
{
    public interface IMemberTransform
    {
        void Transform(List<Member> members,
            out Dictionary<Guid, Transform> transforms);

        Dictionary<Guid, Transform> GetTransforms(List<Member> members);
    }
}
