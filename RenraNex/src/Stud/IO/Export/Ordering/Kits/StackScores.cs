/*
 * Decides, one placement at a time, which waiting member goes onto which stack's top. Each member
 * that passes the roller check on its own gets a true/false score for every stack index, all
 * measured against the shared kit. Members that fail alone wait in a separate list and are placed
 * only after all scored members, into the first stack with room. The caller must call TryGetNext,
 * add the member to the returned stack's top, then call UpdateStack with that index so the other
 * scores reflect the new top.
 */
using System.Collections.Generic;
using System.Linq;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Stud.QC.WebRemovals;

namespace RenraNex.Stud.IO.Export.Ordering.Kits
{
    internal class StackScores
    {
        private readonly DisengagedRollers _check;
        private readonly Kit _kit;
        /// <summary>
        /// Per member: stack index mapped to whether the member may join that stack's top right
        /// now.
        /// </summary>
        private readonly Dictionary<Member, Dictionary<int, bool>> _scores;
        private readonly List<Member> _failureMembers = new List<Member>();
        /// <summary>
        /// True only once both the scored members and the failing members are used up.
        /// </summary>
        public bool IsEmpty => _scores.Count == 0 && _failureMembers.Count == 0;

        public StackScores(DisengagedRollers rollerCheck, Kit kit, IEnumerable<Member> topMembers)
        {
            _check = rollerCheck;
            _kit = kit;
            _scores = new Dictionary<Member, Dictionary<int, bool>>();
            foreach (var member in topMembers)
            {
                // A member that raises disengagement events even alone can never pass a full-stack
                // check, so it skips scoring.
                if (!PassesCheck(new[] { member }))
                {
                    _failureMembers.Add(member);
                }
                else
                {
                    Dictionary<int, bool> memberScores = new Dictionary<int, bool>();
                    for (int i = 0; i < _kit.Stacks.Count; i++)
                    {
                        // Scores are keyed by position, so kit.Stacks must keep its order while
                        // placements are made.
                        var score = GetScore(member, i);
                        memberScores.Add(i, score);
                    }
                    _scores.Add(member, memberScores);
                }
            }
        }
        public bool TryGetNext(out Member member, out int stackIndex)
        {
            member = null;
            stackIndex = -1;

            // If no scores and there are failure members, update failure-adding.
            if (this._scores.Count == 0 && _failureMembers.Count > 0)
            {
                // Check the failures.
                Member failMember = _failureMembers.First();
                _failureMembers.RemoveAt(0);

                // Add to a new top if there is room.
                var stack = _kit.Stacks.FirstOrDefault(s => s.CanAddToTop(failMember));
                if (stack == null)
                {
                    return false;
                }

                member = failMember;
                stackIndex = _kit.Stacks.IndexOf(stack);
                return true;
            }

            // If any member has zero available stacks, we have a problem.
            if (this._scores.Any(_scores => _scores.Value.All(s => !s.Value)))
            {
                return false;
            }

            // Picks the member with the most open stacks. For example, a member open on 3 stacks
            // goes before one open on 1.
            member = this._scores.OrderByDescending(s => GetAvailableStackCount(s.Key)).First().Key;

            // Get the first available stack.
            stackIndex = this._scores[member].First(s => s.Value).Key;

            // Remove member from scores.
            this._scores.Remove(member);

            return true;
        }
        public void UpdateStack(int stackIndex)
        {
            foreach (var kvp in _scores)
            {
                var member = kvp.Key;
                // Only the changed stack is rescored. Adding to one stack's top cannot affect
                // whether a member fits or passes on another stack.
                kvp.Value[stackIndex] = GetScore(member, stackIndex);
            }
        }
        private int GetAvailableStackCount(Member member)
        {
            return _scores[member].Count(s => s.Value);
        }

        /// <summary>
        /// Room is checked first. After that, the bottom, the current top and the new member
        /// together must raise no disengagement events.
        /// </summary>
        private bool GetScore(Member member, int stackIndex)
        {
            // Get the candidate members of the stack (bottom then top, then the new member).
            var stack = _kit.Stacks[stackIndex];

            // If it can't be placed at all, return false.
            if (!stack.CanAddToTop(member))
            {
                return false;
            }

            if (!PassesCheck(new[] { member }))
            {
                return PassesCheck(stack.Top.Members);
            }

            var members = stack.Bottom.Members
                .Concat(stack.Top.Members)
                .Append(member)
                .ToList();
            return PassesCheck(members);
        }

        private bool PassesCheck(IEnumerable<Member> members)
        {
            if (_check == null)
            {
                // With no roller check, every member list passes, so placement is limited only by
                // room.
                return true;
            }

            return _check.GetDisengagementEvents(members).Count() == 0;
        }
    }
}
