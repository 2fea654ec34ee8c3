/*
 * Builds one CSV row for a member by appending fields in the order the caller invokes its Add
 * methods. Each exporter chooses its own sequence and then calls GetRow. Lengths are multiplied by
 * a factor from the active project's units to the export units and written with three decimals in
 * the invariant culture. The end points and the label direction come from the member's geometry
 * within its planar assembly. Punch operations are sorted along the member and written as
 * name/location pairs, with duplicate pairs removed.
 */
using System;
using System.Globalization;
using System.Linq;
using STUDIO.Core.Export;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Assemblies;
using RenraNex.IO.Export;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Stud.MemberTypes;
using RenraNex.Systems.Strut.MemberTypes;

namespace RenraNex.Stud.IO.Export
{
    public class StudCsvComponentLineBuilder
    {
        /// <summary>
        /// Compares both strings as a value pair. Two punches with the same name at the same
        /// formatted location therefore count as one in AddOperationData.
        /// </summary>
        class OperationData
        {
            public OperationData(string name, string locationAlongMember)
            {
                Name = name;
                LocationAlongMember = locationAlongMember;
            }

            public string Name { get; }
            public string LocationAlongMember { get; }

            public override bool Equals(object obj)
            {
                if (!(obj is OperationData other))
                    return false;

                return Name == other.Name && LocationAlongMember == other.LocationAlongMember;
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Null strings hash as 0, so pairs that are Equal always give equal hashes.
                    var hashCode = 17;
                    hashCode = hashCode * 23 + (Name?.GetHashCode() ?? 0);
                    hashCode = hashCode * 23 + (LocationAlongMember?.GetHashCode() ?? 0);
                    return hashCode;
                }
            }
        }

        protected readonly Member Member;
        protected readonly IMemberType MemberType;
        protected readonly double ScaleFactor;
        protected CSVRow CsvRow;
        protected FabExportOptions Options;

        public StudCsvComponentLineBuilder(Member member, LengthUnits exportUnits, FabExportOptions options)
        {
            Member = member;
            // A member without a type is rejected here, so the Add methods can read MemberType
            // without a null check.
            MemberType = member.MemberType ?? throw new ArgumentException("StudCsvComponentLineBuilder is only valid when member type is set.");
            // The factor is fixed at construction. A later change to the project's units does not
            // affect this builder.
            ScaleFactor = LengthUnitHelpers.GetConversionFactor(RenraNexProject.ActiveProject.LengthUnits, exportUnits);
            CsvRow = new CSVRow();
            Options = options;
        }

        /// <summary>
        /// Starts a new, empty row with the same member, factor and options.
        /// </summary>
        public void Reset()
        {
            CsvRow = new CSVRow();
        }

        public CSVRow GetRow()
        {
            return CsvRow;
        }

        /// <summary>
        /// Each argument becomes its own field, in order, with no scaling or formatting.
        /// </summary>
        public void AddData(params string[] data)
        {
            foreach (var datum in data)
            {
                CsvRow.Add(datum);
            }
        }

        public virtual void AddLabelDirection(string normalLabel, string inverseLabel)
        {
            bool labelIsNormal = LabelIsNormal(Member);
            var label = labelIsNormal
                ? normalLabel
                : inverseLabel;

            CsvRow.Add(label);
        }

        /// <summary>
        /// The item name comes from the export options, not from the member.
        /// </summary>
        public virtual void AddName()
            => CsvRow.Add(Options.GetItemName(Member));

        public virtual void AddMemberTypeName()
            => CsvRow.Add(MemberType.Name);

        /// <summary>
        /// For stud types, the name is generated from width, height, thickness and section, with
        /// the ksi in brackets appended. For example, 50 adds "(50)". Other types fall back to the
        /// plain type name with no suffix.
        /// </summary>
        public virtual void AddProfileName(int ksi)
        {
            if (MemberType is StudMemberType memberType)
            {
                var studName = StudMemberType.CreateStudName(memberType.Width, memberType.Height,
                                   memberType.MaterialThickness, memberType.Section) + $"({ksi})";

                CsvRow.Add(studName);
            }
            else
            {
                CsvRow.Add(MemberType.Name);
            }
        }

        public virtual void AddWidth()
            => CsvRow.Add(ScaleAndFormatNumber(MemberType.Width));

        public virtual void AddHeight()
            => CsvRow.Add(ScaleAndFormatNumber(MemberType.Height));

        public virtual void AddMaterialThickness()
        {
            if (MemberType is IHasMaterialThickness withThickness)
            {
                CsvRow.Add(ScaleAndFormatNumber(withThickness.MaterialThickness));
            }
            else
            {
                // If the member type has not specified the material thickness, 
                // acknowledge that hint by setting it to 0.
                CsvRow.Add(ScaleAndFormatNumber(0));
            }
        }

        public virtual void AddLength()
            => CsvRow.Add(ScaleAndFormatNumber(Member.Length));

        /// <summary>
        /// Stud types write their Section as text, strut types write a fixed U, and any other type
        /// writes an empty field. The column is therefore present in every case.
        /// </summary>
        public virtual void AddSection()
        {
            if(MemberType is StudMemberType studMemberType)
            {
                CsvRow.Add(studMemberType.Section.ToString());
                return;
            }

            if (MemberType is StrutMemberType strutMemberType)
            {
                CsvRow.Add("U");
                return;
            }

            CsvRow.Add(string.Empty);
        }

        /// <summary>
        /// Only Machine1dPunch operations are written. Location is a fraction of the member length:
        /// with a factor of 1, a punch at 0.25 on a member 2400 long is written as 600.000. The
        /// punch type's fabrication name is used first, and the operation name otherwise. Distinct
        /// compares the already formatted text, so punches with the same name whose positions round
        /// to the same three decimals produce one pair.
        /// </summary>
        public virtual void AddOperationData()
        {
            var operationsWithNames = Member.Operations.OfType<Machine1dPunch>()
                .OrderBy(op => op.Location)
                .Select(op => new OperationData(
                    op.Type?.FabricationName ?? op.Name,
                    ScaleAndFormatNumber(op.Location * Member.Length)));

            foreach (var operation in operationsWithNames.Distinct())
            {
                CsvRow.Add(operation.Name);
                CsvRow.Add(operation.LocationAlongMember);
            }
        }

        /// <summary>
        /// Always adds four fields: start X, start Y, end X, end Y. A member outside a planar
        /// assembly gets 0.000 for all four.
        /// </summary>
        public virtual void AddEndPointData()
        {
            var axisLocations = GetAxisLocations(Member);
            CsvRow.Add(ScaleAndFormatNumber(axisLocations[0]));
            CsvRow.Add(ScaleAndFormatNumber(axisLocations[1]));
            CsvRow.Add(ScaleAndFormatNumber(axisLocations[2]));
            CsvRow.Add(ScaleAndFormatNumber(axisLocations[3]));
        }

        protected string ScaleAndFormatNumber(double number)
            => FormatNumber(number * ScaleFactor);

        protected virtual string FormatNumber(double number)
            => number.ToString("F3", CultureInfo.InvariantCulture);

        /// <summary>
        /// The coordinates lie in the assembly plane and are shifted so that the smallest X and the
        /// smallest Y over all the assembly members' end points become 0. For example, if those
        /// minimums are -100 and 50, a start at (0, 200) becomes (100, 150) before scaling.
        /// </summary>
        protected virtual double[] GetAxisLocations(Member member)
        {
            if (!(member.Assembly is IPlanarAssembly assembly))
            { return new double[4]; }

            var memberAxisStart = GetStartLocation(member);
            var memberAxisEnd = GetEndLocation(member);

            var points = assembly.GetMembers().SelectMany(m => new[] { GetStartLocation(m), GetEndLocation(m) });
            var minimumPoint = new Point2d(points.Select(p => p.X).Min(), points.Select(p => p.Y).Min());

            var alignmentTranslation = new Vector2d(-minimumPoint.X, -minimumPoint.Y);
            memberAxisStart += alignmentTranslation;
            memberAxisEnd += alignmentTranslation;

            return new[] { memberAxisStart.X, memberAxisStart.Y, memberAxisEnd.X, memberAxisEnd.Y };
        }

        /// <summary>
        /// The start point is projected onto the member's middle plane at parameter 0, and the end
        /// point at parameter 1, before being expressed in the assembly plane's 2D coordinates.
        /// </summary>
        private Point2d GetStartLocation(Member member)
        {
            if (!(member.Assembly is IPlanarAssembly assembly))
            { throw new ArgumentException("Member must be in a planar assembly to get it's 2D location"); }

            return member.GetPlane(YJustification.Middle, 0).Project(member.Axis.Start).To2d(assembly.Plane);
        }

        private Point2d GetEndLocation(Member member)
        {
            if (!(member.Assembly is IPlanarAssembly assembly))
            { throw new ArgumentException("Member must be in a planar assembly to get it's 2D location"); }

            return member.GetPlane(YJustification.Middle, 1).Project(member.Axis.End).To2d(assembly.Plane);
        }

        /// <summary>
        /// A member outside a planar assembly counts as normal. Otherwise, the cross product of the
        /// axis direction and the axis normal at the start is compared with the assembly plane's Z.
        /// A positive dot product gives the normal label, and zero or a negative value gives the
        /// inverse label.
        /// </summary>
        protected virtual bool LabelIsNormal(Member member)
        {
            if (!(member.Assembly is IPlanarAssembly assembly))
                return true;

            var assemblyPlaneNormal = assembly.Plane.Z.Normalized();
            var memberLocalPlaneNormal = member.Axis.NormalAt(0);
            var memberOrientationVector = member.Axis.DirectionAtParameter(0).Cross(memberLocalPlaneNormal).Normalized();

            return memberOrientationVector.Dot(assemblyPlaneNormal) > 0;
        }
    }
}
