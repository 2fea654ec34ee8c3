/*
 * Adds evenly spaced slot punches along a strut member. GenerateDetail looks up the named punch on
 * the member's StrutMachine and walks positions from one end clearance to the other in steps of
 * Spacing. It appends one Machine1dPunch per position, stored as a fraction of member length.
 * Scale keeps the spacing and clearance in step with the member's units.
 */
using RenraNex.Systems.Strut.MemberTypes;
using STUDIO.Core.Geometry;
using RenraNex.Systems.Strut.Machines;
using RenraNex.Operations;
using RenraNex.Members.DetailGenerators;
using RenraNex.Members;
using STUDIO.Core.Geometry.Units.Imperial;
using STUDIO.Core.Geometry.Units;
using System.Text.Json.Serialization;

namespace RenraNex.Systems.Strut.MemberTypes.Details
{
    public class SlottedStrut : MemberDetail
    {
        public string PunchName { get; set; } = "Slot";

        public double Spacing { get; set; }

        public double MinEndClearance { get; set; }

        [JsonConstructor]
        public SlottedStrut(double spacing, double minEndClearance, string punchName)
        {
            Spacing = spacing;
            MinEndClearance = minEndClearance;
            PunchName = punchName;
        }

        protected override void GenerateDetail(Member member)
        {
            if (!(member.MemberType?.Machine is StrutMachine machine))
            {
                return;
            }
            var strutPunch = machine.GetOperation(PunchName);
            if (strutPunch == null)
            {
                return;
            }
            // A zero or negative spacing would never advance x, so the loop is skipped.
            if (Spacing <= 0)
            {
                return;
            }
            double memberLength = member.Length;
            Domain lengthDomain = strutPunch.GetLengthDomain();
            // Example: length 120, clearance 2, punch domain [-1, 1] and spacing 24 give start 3
            // and end 117, so slots go at 3, 27, 51, 75 and 99.
            double start = MinEndClearance - lengthDomain.Min;
            double end = memberLength - MinEndClearance - lengthDomain.Max;

            for(double x = start; x <= end; x += Spacing)
            {
                Machine1dPunch slot = new Machine1dPunch(strutPunch, x / memberLength, OperationSource.Member, member.Id);
                member.Operations.Add(slot);
            }
        }

        public override void Scale(double factor)
        {
            Spacing *= factor;
            MinEndClearance *= factor;
            base.Scale(factor);
        }
    }
}
