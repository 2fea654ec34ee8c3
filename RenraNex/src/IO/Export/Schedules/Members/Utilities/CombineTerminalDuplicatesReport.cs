/*
 * Accumulates how many leaves each kept member stands for. Adding the same member twice sums the
 * counts: Add(m, 2) then Add(m, 3) leaves 5.
 */
using System.Collections.Generic;
using RenraNex.Members;

namespace RenraNex.IO.Export.Schedules.Members.Utilities
{
    public sealed class CombineTerminalDuplicatesReport
    {
        private readonly Dictionary<Member, int> _counts;

        public CombineTerminalDuplicatesReport()
        {
            _counts = new Dictionary<Member, int>();
        }

        public IReadOnlyDictionary<Member, int> Quantities => _counts;

        public void Add(Member m, int count)
        {
            if (_counts.TryGetValue(m, out int previous))
                _counts[m] = previous + count;
            else
                _counts[m] = count;
        }
    }
}
