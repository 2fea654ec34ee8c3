/*
 * Lets a condition on member–operation pairs judge a member: GetProxies pairs the member with each
 * of its operations, and the base MultiProxyCondition, set up with a checker, an optional selector
 * and a MatchType, evaluates those pairs.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Conditions.MemberOperation;
using RenraNex.Members;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Conditions.Members
{
    public class OperationsProxy : MultiProxyCondition<Member, MemberOperationPair>
    {
        [JsonConstructor]
        public OperationsProxy(ICondition<MemberOperationPair> proxySelector, ICondition<MemberOperationPair> proxyChecker, MatchType matchType) : base(proxySelector, proxyChecker, matchType)
        {
        }

        public OperationsProxy(ICondition<MemberOperationPair> condition, MatchType matchType) : base(condition, matchType)
        {
        }

        protected override IEnumerable<MemberOperationPair> GetProxies(Member value)
        {
            // The pairs are built into a list once, so they can be enumerated more than once
            // without being rebuilt; a member with no operations yields an empty list.
            return value.Operations.Select(o => new MemberOperationPair(value, o)).ToList();
        }
    }
}
