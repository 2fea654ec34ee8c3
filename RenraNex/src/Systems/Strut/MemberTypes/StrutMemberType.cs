/*
 * Describes a lipped strut section built from a StrutMachine. The machine constructor copies the
 * machine's id, size, lips and units, then builds the profile from those copied values, so Profile
 * must be set last. FinalizeDetails stamps the machine id onto the member's 1D punches. Scale
 * resizes the lips and thickness before the base dimensions.
 */
using RenraNex.Systems.Strut.Machines;
using RenraNex.Members;
using STUDIO.Core.Geometry.Units;
using System;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using RenraNex.Operations;
using STUDIO.Core.Geometry.Units.Imperial;

namespace RenraNex.Systems.Strut.MemberTypes
{
    public class StrutMemberType : MemberType, IHasMaterialThickness
    {
        public double LipWidth { get; set; }

        public double LipReturn { get; set; }

        public double MaterialThickness { get; set; }

        [JsonConstructor]
        public StrutMemberType() : base()
        {
        }

        /// <summary>
        /// MaterialThickness is not taken from the machine and stays 0 until it is set.
        /// </summary>
        public StrutMemberType(StrutMachine machine) : base(machine.Width, machine.Height)
        {
            MachineId = machine.Id;
            LipWidth = machine.LipWidth;
            LipReturn = machine.LipReturn;
            LengthUnits = machine.LengthUnits;
            Profile = CreateProfile();
        }

        private Curve CreateProfile()
        {
            return StrutProfileGeometry.Create(this);
        }

        public override void FinalizeDetails(Member component)
        {
            LinkOperationsWithMachine(component);
        }

        private void LinkOperationsWithMachine(Member member)
        {
            foreach (var operation in member.Operations.OfType<Machine1dPunch>())
            {
                // Without a machine, each punch gets Guid.Empty rather than keeping its previous
                // id.
                operation.MachineId = Machine?.Id ?? Guid.Empty;
            }
        }

        protected override WeightPerLength CalculateWeight()
        {
            return MemberTypeHelpers.CalculateWeight(this);
        }

        public override void Scale(double factor)
        {
            LipWidth *= factor;
            LipReturn *= factor;
            MaterialThickness *= factor;
            base.Scale(factor);
        }
    }
}
