using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Operations;
using RenraNex.Stud.Operations;
using RenraNex.Systems.Strut.Features;

namespace RenraNex.Members
{
    /// <summary>
    /// Provides geometry for the operations of a member.
    /// </summary>
    public sealed class OperationGeometry3d
    {
        private readonly Member _member;
        private readonly IReadOnlyList<IOperationGeometryProvider> _providers;
        /// <summary>
        /// This is built once on first access and cached, so operations added later are not
        /// reflected.
        /// </summary>
        private List<IOperationGeometry> _geometry;

        /// <summary>
        /// Gets geometry for all operations that lie within the member domain.
        /// </summary>
        public IReadOnlyList<IOperationGeometry> Geometry =>
            _geometry ??= _member.Operations
                .Where(IsWithinMemberDomain)
                .SelectMany(GetGeometry)
                .ToList();

        /// <summary>
        /// Creates a geometry provider container for a member.
        /// </summary>
        public OperationGeometry3d(Member member, IEnumerable<IOperationGeometryProvider> providers = null)
        {
            _member = member;
            _providers = (providers ?? CreateDefaultProviders()).ToList();
        }

        /// <summary>
        /// Gets geometry for an operation using the first provider that can handle it.
        /// </summary>
        public IReadOnlyList<IOperationGeometry> GetGeometry(IOperation operation)
        {
            // The order of the providers matters because the first one that can handle an
            // operation wins.
            var provider = _providers.FirstOrDefault(candidate => candidate.CanProvide(_member, operation));
            return provider is null
                ? Array.Empty<IOperationGeometry>()
                : provider.GetGeometry(_member, operation).ToList();
        }

        private bool IsWithinMemberDomain(IOperation operation)
        {
            // Locations are normalized along the member, so anything outside [0,1] lies beyond the
            // ends and produces no geometry.
            return operation.Location >= 0 && operation.Location <= 1;
        }

        private static IEnumerable<IOperationGeometryProvider> CreateDefaultProviders()
        {
            yield return new StudMachine1dPunchGeometryProvider();
            yield return new StrutMachine1dPunchGeometryProvider();
            yield return new MemberProfileMachine1dPunchGeometryProvider();
        }
    }
}
