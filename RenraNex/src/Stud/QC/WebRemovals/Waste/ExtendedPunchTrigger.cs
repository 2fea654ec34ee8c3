/*
 * Reports a fixed waste length between two consecutive members, depending on whether a named punch
 * overhangs the joint between them. A punch counts when its centre lies within half its length of
 * the first member's end or the second member's start. Waste is added when exactly one side has
 * such a punch, or when both do and AllowMerge is false.
 */
using RenraNex.Members;
using RenraNex.Operations;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.QC.WebRemovals.Waste
{
    public class ExtendedPunchTrigger : IWasteTrigger
    {
        public string PunchName { get; set; }
        public double WasteLength { get; set; }
        public bool AllowMerge { get; set; }

        public ExtendedPunchTrigger(string punchName, double wasteLength, bool allowMerge)
        {
            PunchName = punchName;
            WasteLength = wasteLength;
            AllowMerge = allowMerge;
        }

        public double GetWasteBetween(Member m1, Member m2)
        {
            var m1Has = HasExtendedPunchAtEnd(m1);
            var m2Has = HasExtendedPunchAtStart(m2);

            if ((!AllowMerge && m1Has && m2Has) || (m1Has ^ m2Has))
            {
                return WasteLength;
            }

            return 0;
        }

        private bool HasExtendedPunchAtEnd(Member m)
        {
            // Example: length 100, punch length 4, Location 0.99 gives 99 > 98, so the punch
            // overhangs the end.
            return m.Operations.Any(o =>
                o.Name == PunchName &&
                o is Machine1dPunch p &&
                p.Type is { } type &&
                o.Location * m.Length > (m.Length - type.GetLength() / 2));
        }

        private bool HasExtendedPunchAtStart(Member m)
        {
            return m.Operations.Any(o =>
                o.Name == PunchName &&
                o is Machine1dPunch p &&
                p.Type is { } type &&
                o.Location * m.Length < (type.GetLength() / 2));
        }
    }
}
