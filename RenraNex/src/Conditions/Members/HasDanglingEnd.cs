using System.Linq;
using STUDIO.Core.Conditions;
using RenraNex.Members;
using RenraNex.Conditions.MemberConnection;

namespace RenraNex.Conditions.Members
{
    /// <summary>
    /// Checks if a member has a dangling end.
    /// </summary>
    [System.Serializable]
    public class HasDanglingEnd : Condition<Member>
    {
        /// <summary>
        /// Checks if a member has a dangling end.
        /// </summary>
        /// <param name="checkStart"></param>
        /// <param name="checkEnd"></param>
        public HasDanglingEnd(bool checkStart, bool checkEnd)
        {
            CheckStart = checkStart;
            CheckEnd = checkEnd;
        }

        /// <inheritdoc/>
        public override bool Check(Member member)
        {
            // An end counts as dangling when none of the member's connections is terminal at that
            // end.
            var startIsDangling =
                CheckStart
                    ? !member.Connections.Any(c => IsTerminal.Check(member, c, true, false))
                    : true;
            var endIsDangling =
                CheckEnd
                    ? !member.Connections.Any(c => IsTerminal.Check(member, c, false, true))
                    : true;

            return startIsDangling && endIsDangling;
        }

        /// <summary>
        /// Should check if there's a dangling end at the start of the member.
        /// </summary>
        public bool CheckStart { get; set; }

        /// <summary>
        /// Should check if there's a dangling end at the end of the member.
        /// </summary>
        public bool CheckEnd { get; set; }
    }
}
