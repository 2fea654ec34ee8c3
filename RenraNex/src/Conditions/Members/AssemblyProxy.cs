/*
 * Lets a condition written for an assembly be applied to a member: the base ProxyCondition hands
 * the member to GetProxy, and the wrapped condition is checked against the assembly returned.
 */
using RenraNex.Assemblies;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using System;

namespace RenraNex.Conditions.Members
{
    /// <inheritdoc/>
    [Serializable]
    public class AssemblyProxy : ProxyCondition<Member, IAssembly>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="condition"></param>
        public AssemblyProxy(ICondition<IAssembly> condition) : base(condition)
        {

        }

        /// <inheritdoc/>
        protected override IAssembly GetProxy(Member value)
        {
            // The member's assembly is returned as is, with no null check at this point.
            return value.Assembly;
        }
    }
}
