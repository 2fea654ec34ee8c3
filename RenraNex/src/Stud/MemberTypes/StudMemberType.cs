/*
 * Describes a stud section (C, R or U) with lip width and material thickness on top of the base
 * width and height, and reaches its machine through StudMachine. Construction derives the name and
 * profile polyline from the current dimensions via StudProfileGeometry. Each member of this type
 * gets a SegmentedStudDetail and a normal-relation constraint. FinalizeDetails then stamps the
 * machine id onto the member's punch operations.
 */
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Model.Solver.Constraints;
using RenraNex.Model.Solver.Constraints.Members;
using RenraNex.Operations;
using RenraNex.Stud.Machines;
using RenraNex.Stud.Operations.Types;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.MemberTypes
{
    [Serializable]
    [JsonDerivedType(typeof(StudMemberType), "RenraNex.Stud.MemberTypes.StudMemberType")]
    public partial class StudMemberType : MemberType, IHasMaterialThickness
    {
        /// <summary>
        /// Serialized as the enum name rather than its number.
        /// </summary>
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public StudSection Section { get; set; }

        public double LipWidth { get; set; }

        public double MaterialThickness { get; set; }

        /// <summary>
        /// Null when Machine is not a StudMachine; left out of JSON because it only views Machine.
        /// </summary>
        [JsonIgnore]
        public StudMachine StudMachine
        {
            get
            {
                return Machine as StudMachine;
            }
        }

        /// <summary>
        /// Takes its dimensions from the machine: the machine's Width is the type's width and its
        /// FlangeHeight the type's height.
        /// </summary>
        public StudMemberType(StudMachine studMachine, StudSection section = StudSection.C) : this(studMachine,
            section,
            studMachine.FlangeHeight,
            studMachine.LipWidth,
            studMachine.Width
            )
        {        

        }

        /// <summary>
        /// Name and Profile are computed once from these values. LipWidth, MaterialThickness and
        /// Section are plain auto-properties, so changing them later rebuilds neither.
        /// </summary>
        public StudMemberType(double width, double height, double lipWidth,
            double materialThickness, LengthUnits lengthUnits, StudSection section = StudSection.C) : base(width, height)     
        {    
            this.LipWidth = lipWidth;
            this.MaterialThickness = materialThickness;
            Section = section;
            LengthUnits = lengthUnits;

            this.Name = CreateStudName(Width, Height, MaterialThickness, Section);
            this.Profile = StudProfileGeometry.CreateStudProfile(this);
        }

        /// <summary>
        /// Builds Profile before the deserializer sets any properties, so it reflects the defaults
        /// present at that moment.
        /// </summary>
        [JsonConstructor]
        public StudMemberType()
        {
            this.Profile = StudProfileGeometry.CreateStudProfile(this);
            // For deserialization
        }

        /// <summary>
        /// Creates a new detail on each call, with AllowSlightlySegmented left false.
        /// </summary>
        protected override List<IComponentDetail<Member>> GetBuiltInDetails(Member component)
        {         
            return new List<IComponentDetail<Member>> { 
                new SegmentedStudDetail()
            };
        }
        protected override List<IComponentConstraintTemplate<Member, IMemberType>> GetBuiltInConstraintTemplates(Member component)
        {
            return new List<IComponentConstraintTemplate<Member, IMemberType>>
            {
                new MemberNormalRelation(NormalRelation.ParallelAntiparallelOrPerpendicular, 0.01)
            };
        }

        public override void FinalizeDetails(Member component)
        {

            // Link operations to machine
            LinkOperationsWithMachine(component);
        }

        /// <summary>
        /// Width and height each become their first three digits, S or T marks the section, and
        /// thickness is given in thousandths. Width 3.5, height 1.625, thickness 0.5 and section C
        /// give "350S162-500".
        /// </summary>
        public static string CreateStudName(double width, double height, double materialThickness, StudSection section)
        {
            string sect = "S";
            if (section == StudSection.U)
                sect = "T";

            return ConvertNumberForStudName(width) + sect + ConvertNumberForStudName(height) + "-" + (materialThickness * 1000).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private static string ConvertNumberForStudName(double number)
        {
            var conv = number.ToString("N3", System.Globalization.CultureInfo.InvariantCulture).Where(c => !c.Equals('.')).Take(3);
            return string.Join("", conv);
        }

        private void LinkOperationsWithMachine(Member member)
        {
            foreach (var operation in member.Operations.OfType<Machine1dPunch>())
            {
                // Operations on a member whose type has no machine get Guid.Empty.
                operation.MachineId = Machine?.Id ?? Guid.Empty;
            }
        }

        public override void Scale(double factor)
        {
            LipWidth *= factor;
            MaterialThickness *= factor;

            base.Scale(factor);
        }

        /// <summary>
        /// Creates one user-sourced punch per machine operation at parameter 0 with an empty member
        /// id; no stud machine gives an empty list.
        /// </summary>
        public override List<IOperation> GetOperationPrototypes()
        {
            if (StudMachine == null) return new List<IOperation>();
            return StudMachine.Operations.Select(t => new Machine1dPunch(t, 0, OperationSource.User, Guid.Empty)).ToList<IOperation>();
        }

        protected override STUDIO.Core.Geometry.Units.WeightPerLength CalculateWeight()
        {
            return MemberTypeHelpers.CalculateWeight(this);
        }
    }
}
