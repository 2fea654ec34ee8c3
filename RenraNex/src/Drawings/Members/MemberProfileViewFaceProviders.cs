/*
 * Finds which profile faces of a member type are visible from a given view side. It asks a fixed
 * list of providers, stud first and then strut, and hands the request to the first provider that
 * accepts the type.
 */
using RenraNex.Members;
using RenraNex.Systems.Strut.MemberTypes;
using RenraNex.Stud.MemberTypes;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Members.ColorRules;

namespace RenraNex.Drawings.Members
{
    public static class MemberProfileViewFaceProviders
    {
        private static readonly IReadOnlyList<IMemberProfileViewFaceProvider> Providers =
        [
            new StudProfileViewFaceProvider(),
            new StrutProfileViewFaceProvider()
        ];

        public static IReadOnlyCollection<int> GetVisibleMachineProfileFaceIndices(IMemberType memberType, MemberViewSide viewSide)
        {
            if (memberType is null)
                return System.Array.Empty<int>();

            // If both providers accept a type, the stud provider answers. A null type, or a type
            // no provider accepts, yields an empty set.
            var provider = Providers.FirstOrDefault(p => p.CanProvide(memberType));
            return provider?.GetVisibleMachineProfileFaceIndices(memberType, viewSide) ?? System.Array.Empty<int>();
        }
    }
}
