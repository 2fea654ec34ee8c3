/*
 * Lets a visualizer check whether it handles a member, then get the operation effects on one
 * segment's profile faces within a tolerance.
 */
using System.Collections.Generic;

using RenraNex.Members;

using Rhino.Geometry;

namespace RenraNex.Rhino.Core.Visualization
{
    public interface IMemberBrepOperationEffectProvider
    {
        bool CanProvide(Member member);

        IEnumerable<MemberBrepOperationEffect> GetEffects(
            Member member,
            MemberSegment segment,
            IReadOnlyList<Brep> profileFaces,
            double tolerance);
    }
}
