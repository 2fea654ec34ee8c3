using RenraNex.Machines;
using RenraNex.Members.DetailGenerators;
using RenraNex.Operations;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Members
{
	[Serializable]
	[JsonDerivedType(typeof(StudMemberType), "RenraNex.Members.StudMemberType")]
    public class StudMemberType : MemberType
    {
		/// <summary>
		/// The section type of the stud
		/// </summary>
		[JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter))]
		public StudSection Section { get; set; }
		/// <summary>
		/// The Width of the stud. This will typically correspond to the (overall) size of the longer flanges
		/// </summary>
		public override double Width { get; set; }
		/// <summary>
		/// The height (length across web) of the stud
		/// </summary>
		public override double Height { get; set; }

		/// <summary>
		/// The width of the lip on a <see cref="StudSection.C"/> or <see cref="StudSection.R"/> channel. Shuld be <b>0.0</b> for a <see cref="StudSection.U"/> channel.
		/// </summary>
		public double LipWidth { get; set; }
		/// <summary>
		/// The thickness of the material for this stud
		/// </summary>
		public double MaterialThickness { get; set; }

		[JsonIgnore]
		public StudMachine StudMachine => Machine as StudMachine;
        public override ICurve Profile { get; set; }
		public StudMemberType(StudMachine studMachine, StudSection section = StudSection.C)
		{
			MachineId = studMachine.Id;
			Width = studMachine.Width;
			Height = studMachine.Height;
			LipWidth = studMachine.LipWidth;
			LengthUnits = studMachine.LengthUnits;

			Section = section;
			// MaterialThickness is never set from the machine, so here the name is built with a
			// thickness of 0.
			Name = CreateStudName(Width, Height, MaterialThickness, Section);
			Profile = CreateProfile();
			Details.Add(new SegmentedStudDetailGenerator());
		}

		public StudMemberType(double width, double height, double lipWidth, double materialThickness, LengthUnits lengthUnits, StudSection section = StudSection.C)
		{
			Width = width;
			Height = height;
			LipWidth = lipWidth;
			MaterialThickness = materialThickness;
			Section = section;
			LengthUnits = lengthUnits;

			Name = CreateStudName(Width, Height, MaterialThickness, Section);
			Profile = CreateProfile();
			Details.Add(new SegmentedStudDetailGenerator());
		}

		[JsonConstructor]
		public StudMemberType()
		{
			// Runs before deserialization fills the properties, so Section and sizes are still
			// defaults here. The profile is built as a C from zero sizes, and Details stays empty.
			Profile = CreateProfile();
		}

		Curve CreateProfile()
		{
			// Unknown section values fall back to a C profile.
			return Section switch
			{
				StudSection.C => CreateCProfile(),
				StudSection.U => CreateUProfile(),
				StudSection.R => CreateRProfile(),
				_ => CreateCProfile(),
			};
		}

		/// <summary>
		/// Profile curve of R section is from a near-sine curve
		/// </summary>
		Curve CreateRProfile()
		{
			// The R outline is inset to 95% of the width and height. The inner channel vertex sits
			// at 10% of the height.
			double relativeOffset = 0.95;
			double offsetFromCenter = relativeOffset * Width / 2.0;
			Vector3d outerBottom = Vector3d.WorldX * offsetFromCenter;
			Vector3d outerTop = outerBottom - Vector3d.WorldX * LipWidth;
			Vector3d innerMiddle = outerBottom - Vector3d.WorldX * offsetFromCenter * 0.4;
			Vector3d innerTop = outerBottom - Vector3d.WorldX * offsetFromCenter * 0.3;
			Vector3d outerMiddleBottom = -1 * outerBottom;
			Vector3d outerMiddleTop = -1 * outerTop;
			Vector3d innerMiddleMiddle = -1 * innerMiddle;
			Vector3d innerMiddleTop = -1 * innerTop;
			Vector3d flangeBottom = Vector3d.WorldY * relativeOffset * Height;
			Vector3d flangeTop = Vector3d.WorldY * Height * (1 - relativeOffset);
			Vector3d innerChannelVertex = Vector3d.WorldY * Height * 0.1;
			return new Polyline(new List<Point3d>(10)
			{
				(Point3d)(flangeBottom + outerMiddleTop),
				(Point3d)(flangeBottom + outerMiddleBottom),
				(Point3d)(flangeTop + outerMiddleBottom),
				(Point3d)(flangeTop + innerMiddleTop),
				(Point3d)(innerChannelVertex + innerMiddleMiddle),
				(Point3d)(innerChannelVertex + innerMiddle),
				(Point3d)(flangeTop + innerTop),
				(Point3d)(flangeTop + outerBottom),
				(Point3d)(flangeBottom + outerBottom),
				(Point3d)(flangeBottom + outerTop)
			});
		}

		Curve CreateCProfile()
		{
			Vector3d outerBottom = Vector3d.WorldX * Width / 2.0;
			Vector3d innerBottom = outerBottom - Vector3d.WorldX * LipWidth;
			Vector3d outerTop = -1 * outerBottom;
			Vector3d innerTop = -1 * innerBottom;
			Vector3d vh = Vector3d.WorldY * Height;
			// Open outline traced from the far lip end round the web to the near lip end. The web
			// lies along X at Y = 0, centred on the origin, with the flanges rising to Height.
			return new Polyline(new List<Point3d>(6) { (Point3d)(vh + innerTop), (Point3d)(vh + outerTop), (Point3d)outerTop, (Point3d)outerBottom, (Point3d)(vh + outerBottom), (Point3d)(vh + innerBottom) });
		}

		Curve CreateUProfile()
		{
			Vector3d outerBottom = Vector3d.WorldX * Width / 2.0;
			Vector3d outerTop = -1 * outerBottom;
			Vector3d vh = Vector3d.WorldY * Height;
			return new Polyline(new List<Point3d>(4) { (Point3d)(vh + outerTop), (Point3d)outerTop, (Point3d)outerBottom, (Point3d)(vh + outerBottom) });
		}

		public override void FinalizeDetails(Member component)
		{
			LinkOperationsWithMachine(component);
		}


		/// <summary>
		/// Naming scheme used by Howick
		/// </summary>
		public static string CreateStudName(double width, double height, double materialThickness, StudSection section)
        {
            string sectionString = "S";
            if (section == StudSection.U)
                sectionString = "T";
			// For example width 3.625, height 1.625 and thickness 0.001 give "362S162-1". U
			// sections use "T". Thickness is scaled by 1000 and formatted with the invariant
			// culture.
			return ConvertNumberForStudName(width) + sectionString + ConvertNumberForStudName(height) + "-" + (materialThickness * 1000).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

		private static string ConvertNumberForStudName( double number)
        {
			// The first three digits of the number with 3 decimals and the point removed, so 3.625
			// gives "362". Any group separator from N3 for values of 1000 or more is kept as a
			// character.
			IEnumerable<char> digits = number.ToString("N3", System.Globalization.CultureInfo.InvariantCulture).Where(c => !c.Equals('.')).Take<char>(3);
			return string.Join("", digits);
		}

		private void LinkOperationsWithMachine(Member member)
		{
			foreach (StudOperation op in member.Operations.OfType<StudOperation>())
				op.MachineId = Machine.Id;
		}

        public override Plane GetMemberLabelPlane(Member member)
        {
            // Perpendicular to the axis and to its normal at the start; the label sits across the
            // member's width.
            Vector3d orig = member.Axis.DirectionAtParameter(0).Cross(member.Axis.NormalAt(0)).Normalized();

            // check if the label direction faces away from the panel plane, if so the labels will come out the wrong way round
            if (member.Assembly is RenraNex.Assemblies.IPlanarAssembly panel && panel.Plane.Z.Dot(orig) < -0.5)
            {
                // if so invert so the label comes out on the same place on the panel as all the others,
                // considering the whole panel is going to be flipped
                orig = orig.Reverse();
            }
			
			// YJustification cast to int minus 1 sets the offset: 0 gives −Height/2, 1 gives none,
			// 2 gives +Height/2 along the normal.
			Vector3d yOffset = member.Axis.NormalAt(0) * ((int)member.YJustification - 1) * (Height / 2.0);
            Vector3d xOffset = orig * Width / 2.0;
            Point3d center = member.Axis.Start + yOffset + xOffset;
            Vector3d z = member.Axis.NormalAt(0);
            Vector3d y = z.Cross(orig);
            return new Plane(center, y, z);
        }

        public override void Scale(double factor)
        {
            Width *= factor;
            Height *= factor;
            LipWidth *= factor;
            MaterialThickness *= factor;
            Profile?.Scale(factor);
        }

        public override List<IOperation> GetOperationPrototypes()
        {
            if (StudMachine is null)
                return new List<IOperation>();

            // Each machine operation becomes a prototype at parameter 0, not tied to any member.
            return StudMachine.Operations.Select( t => (IOperation)new StudOperation(t, 0, OperationSource.User, Guid.Empty)).ToList();
        }
    }
}
