/*
 * Defines a fixed catalog of framing member types. Each entry is a static property that builds a
 * new StudMemberType, RibMemberType or HSSMemberType every time it is read. Most stud entries pass
 * a machine member, reached through the static import of StudMachines, and a StudSection value to
 * the constructor. An object initializer then sets the length units, material thickness, display
 * name, a fixed Guid and a display colour. Because every getter constructs a new object, callers
 * share no state through this class, and changing a returned object has no effect on later reads.
 */
using RenraNex.Members;
using STUDIO.Core.Geometry.Units;
using System.Drawing;
using static RenraNex.Machines.StudMachines;
using static RenraNex.Members.StudMemberType;

namespace RenraNex.Projects.Types
{
    /// <summary>
    /// This static class holds no fields and caches nothing, so every property read parses its Guid
    /// and colour literals again. A malformed literal would throw from Guid.Parse or
    /// ColorTranslator.FromHtml on the first read of that property, not when the class loads.
    /// </summary>
    public static class MemberTypes
    {
        // BRIRIVIK_HowickFRAMA3200_3625x175
        public static StudMemberType BRIRIVIK_362S175_43 => new StudMemberType(BRIRIVIK_HowickFRAMA3200_3625x175, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.043,
            Name = "BRIRIVIK 362S175-43",
            Id = System.Guid.Parse("ede1eb89-7619-463f-b98c-e7d73e6aa9c0"), Color = ColorTranslator.FromHtml("#d1895d")
        };

        /// <summary>
        /// This entry uses the same machine as the entry above and differs only in thickness, name,
        /// Id and colour. In this catalog the gauge suffix of the name matches MaterialThickness:
        /// "-33" goes with 0.033 and "-43" with 0.043. A new gauge variant needs a Guid of its own,
        /// because two types with one Id could not be told apart by it.
        /// </summary>
        public static StudMemberType BRIRIVIK_362S175_33 => new StudMemberType(BRIRIVIK_HowickFRAMA3200_3625x175, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "BRIRIVIK 362S175-33",
            Id = System.Guid.Parse("5bd775f1-206a-44f0-af89-b5b2b27cdc89"),
            Color =  ColorTranslator.FromHtml("#482d20")
        };

        /// <summary>
        /// Throughout the catalog, a size code containing S is paired with StudSection.C and one
        /// containing T with StudSection.U, while the machine stays shared. Here 362T216 takes
        /// section U on the same machine as the two 362S175 entries above.
        /// </summary>
        public static StudMemberType BRIRIVIK_362T216_43 => new StudMemberType(BRIRIVIK_HowickFRAMA3200_3625x175, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.043,
            Name = "BRIRIVIK 362T216-43",
            Id = System.Guid.Parse("ea87577b-3fd8-49b5-803c-985e0c5110af"),
            Color =  ColorTranslator.FromHtml("#0b8ee4")
        };

        /// <summary>
        /// Two reads of this property return two separate objects. object.ReferenceEquals is
        /// therefore false between them, while their Id values are equal, so code that matches
        /// member types across reads has to compare Id.
        /// </summary>
        public static StudMemberType BRIRIVIK_362T216_33 => new StudMemberType(BRIRIVIK_HowickFRAMA3200_3625x175, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "BRIRIVIK 362T216-33",
            Id = System.Guid.Parse("49c342aa-afab-4995-8dae-c67662ec8984"),
            Color =  ColorTranslator.FromHtml("#2e8978")
        };

        // BRIRIVIK_HowickFRAMA5600_4x2
        public static StudMemberType BRIRIVIK_400S200_54 => new StudMemberType(BRIRIVIK_HowickFRAMA5600_4x2, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.054,
            Name = "BRIRIVIK 400S200-54",
            Id = System.Guid.Parse("60e79546-f4d2-47df-a04e-cfba5eaba21f"),
            Color = ColorTranslator.FromHtml("#6ce4e7")
        };

        /// <summary>
        /// This 400S200 group uses a different machine member from the 362 group above. It keeps
        /// the S-to-C pairing, and 0.043 matches the "-43" suffix.
        /// </summary>
        public static StudMemberType BRIRIVIK_400S200_43 => new StudMemberType(BRIRIVIK_HowickFRAMA5600_4x2, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.043,
            Name = "BRIRIVIK 400S200-43",
            Id = System.Guid.Parse("4f04a8e0-27ee-44a6-8a7d-b7a879748100"),
            Color = ColorTranslator.FromHtml("#87eae2")
        };

        /// <summary>
        /// The T250 variant takes StudSection.U on the same machine as the 400S200 studs. Nothing
        /// in this class derives a value from the Name text, so editing the string changes only
        /// what is displayed here.
        /// </summary>
        public static StudMemberType BRIRIVIK_400T250_54 => new StudMemberType(BRIRIVIK_HowickFRAMA5600_4x2, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.054,
            Name = "BRIRIVIK 400T250-54",
            Id = System.Guid.Parse("def8422c-9b0e-42f2-8bea-50400eb86bc0"),
            Color = ColorTranslator.FromHtml("#926436")
        };

        /// <summary>
        /// The colour literals are HTML hex in "#RRGGBB" form, which ColorTranslator.FromHtml turns
        /// into a System.Drawing.Color. In "#0023a0", red is 0x00, green 0x23 and blue 0xA0.
        /// </summary>
        public static StudMemberType BRIRIVIK_400T250_43 => new StudMemberType(BRIRIVIK_HowickFRAMA5600_4x2, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.043,
            Name = "BRIRIVIK 400T250-43",
            Id = System.Guid.Parse("6fd3c178-4b77-4698-a19a-3ed15b468a95"),
            Color = ColorTranslator.FromHtml("#0023a0")
        };

        // BRIRIVIK_HowickFRAMA5600_6x175
        public static StudMemberType BRIRIVIK_600S175_54 => new StudMemberType(BRIRIVIK_HowickFRAMA5600_6x175, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.054,
            Name = "BRIRIVIK 600S175-54",
            Id = System.Guid.Parse("29823e7b-58b1-45be-85cd-cff0c9c9c73d"),
            Color = ColorTranslator.FromHtml("#dd4f1b")
        };

        /// <summary>
        /// This machine carries three C gauges, 54, 43 and 33. Each one sets MaterialThickness to
        /// the matching decimal, here 0.043.
        /// </summary>
        public static StudMemberType BRIRIVIK_600S175_43 => new StudMemberType(BRIRIVIK_HowickFRAMA5600_6x175, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.043,
            Name = "BRIRIVIK 600S175-43",
            Id = System.Guid.Parse("05a65e97-cb8f-40a4-afbd-f29ed15ae8d0"),
            Color = ColorTranslator.FromHtml("#d1cf34")
        };

        /// <summary>
        /// This is the thinnest C gauge on this machine. 0.033 keeps the suffix pairing used by
        /// every gauge above.
        /// </summary>
        public static StudMemberType BRIRIVIK_600S175_33 => new StudMemberType(BRIRIVIK_HowickFRAMA5600_6x175, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "BRIRIVIK 600S175-33",
            Id = System.Guid.Parse("1fab9729-3e69-465e-ab7d-a606279c5f51"),
            Color = ColorTranslator.FromHtml("#58601c")
        };

        /// <summary>
        /// The three T216 entries from here on repeat the three S175 gauges on the same machine,
        /// with section U in place of C.
        /// </summary>
        public static StudMemberType BRIRIVIK_600T216_54 => new StudMemberType(BRIRIVIK_HowickFRAMA5600_6x175, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.054,
            Name = "BRIRIVIK 600T216-54",
            Id = System.Guid.Parse("63af88ce-9025-4f32-bebd-487127f0ae2c"),
            Color = ColorTranslator.FromHtml("#c38a2a")
        };

        /// <summary>
        /// This initializer does not assign LengthUnits, so the property keeps whatever value the
        /// machine-and-section constructor leaves in it. The 0.054 sibling above sets Inches
        /// explicitly.
        /// </summary>
        public static StudMemberType BRIRIVIK_600T216_43 => new StudMemberType(BRIRIVIK_HowickFRAMA5600_6x175, StudSection.U)
        {
            MaterialThickness = 0.043,
            Name = "BRIRIVIK 600T216-43",
            Id = System.Guid.Parse("8df90a33-4071-43f7-9615-a8e50b0a2e16"),
            Color = ColorTranslator.FromHtml("#9f6d6a")
        };

        /// <summary>
        /// LengthUnits is not assigned here either, so this entry takes its units from the
        /// constructor, like the 0.043 entry above.
        /// </summary>
        public static StudMemberType BRIRIVIK_600T216_33 => new StudMemberType(BRIRIVIK_HowickFRAMA5600_6x175, StudSection.U)
        {
            MaterialThickness = 0.033,
            Name = "BRIRIVIK 600T216-33",
            Id = System.Guid.Parse("aad4282f-e0ca-4675-b7cb-41fba75faf99"),
            Color = ColorTranslator.FromHtml("#82cf67")
        };

        // HowickXTENDA3600_3625x1625
        public static StudMemberType JALRANIX_362S162_27 => new StudMemberType(HowickXTENDA3600_3625x1625, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.027,
            Name = "JALRANIX 362S162-27",
            Id = System.Guid.Parse("fd7cb2ec-0ec2-43ae-bb46-eac4502432e5"),
            Color = ColorTranslator.FromHtml("#3c2cb9")
        };

        /// <summary>
        /// MaterialThickness is not assigned, so it keeps the value the constructor sets. On this
        /// machine only the 362S162 entry above writes a thickness, 0.027.
        /// </summary>
        public static StudMemberType JALRANIX_362T200_27 => new StudMemberType(HowickXTENDA3600_3625x1625, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            Name = "JALRANIX 362T200-27",
            Id = System.Guid.Parse("b0d28148-b92c-4377-89ad-4bd822eb0400"),
            Color = ColorTranslator.FromHtml("#33B8FF")
        };

        /// <summary>
        /// StudSection.R is used twice in the catalog, here and in the R162 entry of the next
        /// group. Each use sits beside a C and a U entry on the same machine. This entry also
        /// leaves MaterialThickness to the constructor.
        /// </summary>
        public static StudMemberType JALRANIX_362R162_27 => new StudMemberType(HowickXTENDA3600_3625x1625, StudSection.R)
        {
            LengthUnits = LengthUnits.Inches,
            Name = "JALRANIX 362R162-27",
            Id = System.Guid.Parse("2a149609-acaf-4f59-84cf-cdd87afd0656"),
            Color = ColorTranslator.FromHtml("#B8B799")
        };

        /// <summary>
        /// The three entries from here share one machine member, and all of them set
        /// MaterialThickness 0.033. Their S, T and R size codes follow the same section pairing as
        /// the group above.
        /// </summary>
        public static StudMemberType OBVAREN_XTENDA_362S162_33 => new StudMemberType(OBVAREN_XTENDA_3625x1625, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "OBVAREN XTENDA 362S162-33",
            Id = System.Guid.Parse("c671851f-c4ae-4ab3-868b-7a25d8111fa5"),
            Color = ColorTranslator.FromHtml("#EFA94A")
        };

        /// <summary>
        /// The U entry of this group uses the T193 size code and the same thickness as its C
        /// sibling.
        /// </summary>
        public static StudMemberType OBVAREN_XTENDA_362T193_33 => new StudMemberType(OBVAREN_XTENDA_3625x1625, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "OBVAREN XTENDA 362T193-33",
            Id = System.Guid.Parse("09af5a9a-4b79-493b-bc86-51a4b32676fd"),
            Color = ColorTranslator.FromHtml("#D53032")
        };

        /// <summary>
        /// This is the second R-section entry. Unlike the R entry in the group above, it sets
        /// MaterialThickness, at 0.033.
        /// </summary>
        public static StudMemberType OBVAREN_XTENDA_362R162_33 => new StudMemberType(OBVAREN_XTENDA_3625x1625, StudSection.R)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "OBVAREN XTENDA 362R162-33",
            Id = System.Guid.Parse("5c486131-1dd5-4042-8ae7-d294a2b531a7"),
            Color = ColorTranslator.FromHtml("#BDECB6")
        };

        /// <summary>
        /// This entry uses RibMemberType's two-argument constructor instead of a machine and
        /// section, and the initializer sets no MaterialThickness. The Name string "Rib3x0125" and
        /// the property name are separate texts, so renaming one leaves the other unchanged.
        /// </summary>
        public static RibMemberType Rib3x025 => new RibMemberType(3, 0.125)
        {
            LengthUnits = LengthUnits.Inches,
            Name = "Rib3x0125",
            Id = System.Guid.Parse("6e5c5e4c-43e6-454f-baee-52068298196c"),
            Color = ColorTranslator.FromHtml("#6E33FF")
        };

        // Wolf_HowickFRAMA5600_350x1625
        public static StudMemberType WOLF_350S162_33 => new StudMemberType(Wolf_HowickFRAMA5600_350x1625, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "WOLF 350S162-33",
            Id = System.Guid.Parse("168047f1-95e3-4519-9a73-f4ed2eee4ef7"),
            Color = ColorTranslator.FromHtml("#DD33FF")
        };

        /// <summary>
        /// This machine has only C entries, one for each of the gauges 33 and 43, with no U variant
        /// defined in the catalog.
        /// </summary>
        public static StudMemberType WOLF_350S162_43 => new StudMemberType(Wolf_HowickFRAMA5600_350x1625, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.043,
            Name = "WOLF 350S162-43",
            Id = System.Guid.Parse("93e99081-7665-4466-91be-1b06b2ca9b02"),
            Color = ColorTranslator.FromHtml("#BCECE0")
        };

        // Wolf_HowickFRAMA5600_550x1625
        public static StudMemberType WOLF_550S162_33 => new StudMemberType(Wolf_HowickFRAMA5600_550x1625, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "WOLF 550S162-33",
            Id = System.Guid.Parse("64b5f69f-b108-4772-9926-8770f709c3d0"),
            Color = ColorTranslator.FromHtml("#89AC76")
        };

        /// <summary>
        /// This follows the same single-section pattern on the 550 machine, with 0.043 for the
        /// "-43" suffix.
        /// </summary>
        public static StudMemberType WOLF_550S162_43 => new StudMemberType(Wolf_HowickFRAMA5600_550x1625, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.043,
            Name = "WOLF 550S162-43",
            Id = System.Guid.Parse("4c9769ee-acaf-4c5e-a956-144ae9a4c704"),
            Color = ColorTranslator.FromHtml("#4C5270")
        };

        // Wolf_HowickFRAMA7800_10x2
        public static StudMemberType WOLF_10x2_67 => new StudMemberType(Wolf_HowickFRAMA7800_10x2, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.0677,
            Name = "WOLF 10x2-67",
            Id = System.Guid.Parse("763b9a1a-6d5b-4011-ad93-df4964516896"),
            Color = ColorTranslator.FromHtml("#F3A505")
        };

        // Wolf_HowickFRAMA7800_12x2
        public static StudMemberType WOLF_12x2_67 => new StudMemberType(Wolf_HowickFRAMA7800_12x2, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.0677,
            Name = "WOLF 12x2-67",
            Id = System.Guid.Parse("c5af22be-e8c4-4ca5-9e69-dbb2bc446d4f"),
            Color = ColorTranslator.FromHtml("#E55137")
        };

        // Wolf_HowickFRAMA7800_14x2
        public static StudMemberType WOLF_14x2_67 => new StudMemberType(Wolf_HowickFRAMA7800_14x2, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.0677,
            Name = "WOLF 14x2-67",
            Id = System.Guid.Parse("6505397b-0fd2-4d20-ba0e-6109fb02a76c"),
            Color = ColorTranslator.FromHtml("#1D1E33")
        };

        // Outsiders_HowickFRAMA3200_3625x1625
        public static StudMemberType Outsiders_362S162_27 => new StudMemberType(Outsiders_HowickFRAMA3200_3625x1625, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.027,
            Name = "Outsiders 362S162-27",
            Id = System.Guid.Parse("18141522-f9f8-4716-b6a4-6a13bf9f4c45"),
            Color = ColorTranslator.FromHtml("#9D7CED")
        };

        /// <summary>
        /// The three machines above each carry a single "-67" C entry with MaterialThickness
        /// 0.0677, so in this catalog the name suffix gives only the leading digits of the
        /// thickness. This group returns to three-digit thicknesses.
        /// </summary>
        public static StudMemberType Outsiders_362S162_33 => new StudMemberType(Outsiders_HowickFRAMA3200_3625x1625, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "Outsiders 362S162-33",
            Id = System.Guid.Parse("3f2a14ce-6ba0-4388-b2e2-a4c14314a711"),
            Color = ColorTranslator.FromHtml("#7CEDAF")
        };

        /// <summary>
        /// The C gauges on this machine run 27, 33 and 43. The T212 entries below repeat each
        /// thickness with section U.
        /// </summary>
        public static StudMemberType Outsiders_362S162_43 => new StudMemberType(Outsiders_HowickFRAMA3200_3625x1625, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.043,
            Name = "Outsiders 362S162-43",
            Id = System.Guid.Parse("4685b713-d28a-48da-ba1b-1ef43541efc3"),
            Color = ColorTranslator.FromHtml("#FF33C7")
        };

        /// <summary>
        /// This is the U counterpart of the 0.027 C entry above, with the same machine and
        /// thickness.
        /// </summary>
        public static StudMemberType Outsiders_362T212_27 => new StudMemberType(Outsiders_HowickFRAMA3200_3625x1625, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.027,
            Name = "Outsiders 362T212-27",
            Id = System.Guid.Parse("a74ae5f3-24cb-456f-929d-814aa152f2c1"),
            Color = ColorTranslator.FromHtml("#ED967C")
        };

        /// <summary>
        /// This is the U counterpart at 0.033. Each C and U pair in this group differs only in
        /// section, name, Id and colour.
        /// </summary>
        public static StudMemberType Outsiders_362T212_33 => new StudMemberType(Outsiders_HowickFRAMA3200_3625x1625, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "Outsiders 362T212-33",
            Id = System.Guid.Parse("018f7aa4-fda1-49e5-a8bf-d0d7e213e74a"),
            Color = ColorTranslator.FromHtml("#DFED7C")
        };

        /// <summary>
        /// This entry's colour string, "#EFA94A", is the same one used by the 0.033 C entry of the
        /// three-entry 362 group earlier. The two draw in the same colour, so only Id and Name tell
        /// them apart.
        /// </summary>
        public static StudMemberType Outsiders_362T212_43 => new StudMemberType(Outsiders_HowickFRAMA3200_3625x1625, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.043,
            Name = "Outsiders 362T212-43",
            Id = System.Guid.Parse("6dca8ab1-18b4-40aa-97c2-a6101b9af0e2"),
            Color = ColorTranslator.FromHtml("#EFA94A")
        };

        // FrameCAD_F325iTL
        public static StudMemberType FrameCAD_F325iTL_Stud => new StudMemberType(FrameCAD_F325iTL, StudSection.C)
        {
            LengthUnits = LengthUnits.Millimeters,
            MaterialThickness = 0.75,
            Name = "FrameCAD F325iT-L Stud",
            Id = System.Guid.Parse("e29ff7ae-565b-4520-a099-21a9d4e19c7a"),
            Color = ColorTranslator.FromHtml("#FF3364"),
        };

        /// <summary>
        /// Both millimetre entries on this machine set LengthUnits.Millimeters with
        /// MaterialThickness 0.75, while the inch entries use values under 0.07. The thickness
        /// number therefore goes with the unit chosen in the same initializer. In this catalog a
        /// "Track" name pairs with section U and a "Stud" name with C. The trailing comma after
        /// Color is legal in an object initializer.
        /// </summary>
        public static StudMemberType FrameCAD_F325iTL_Track => new StudMemberType(FrameCAD_F325iTL, StudSection.U)
        {
            LengthUnits = LengthUnits.Millimeters,
            MaterialThickness = 0.75,
            Name = "FrameCAD F325iT-L Track",
            Id = System.Guid.Parse("0706b229-287a-4dad-bc51-6cf7ebbff212"),
            Color = ColorTranslator.FromHtml("#C196FF"),
        };

        //SyneTix_F325iT
        public static StudMemberType Dorvizo_F325iT_Stud => new StudMemberType(SyneTix_F325iT, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.027,
            Name = "Dorvizo F325iT Stud",
            Id = System.Guid.Parse("13857477-6dd8-49ee-a751-792d446b9ffd"),
            Color = ColorTranslator.FromHtml("#E6D690"),
        };

        //VELRANEX_HowickFRAMA3200
        public static StudMemberType VELRANEX_362S162_33 => new StudMemberType(VELRANEX_HowickFRAMA3200, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "VELRANEX 362S162-33",
            Id = System.Guid.Parse("85adf179-d6e6-4f92-ae66-11aa5fda0f9f"),
            Color = ColorTranslator.FromHtml("#49678D")
        };

        /// <summary>
        /// This machine has one C and U pair, both at 0.033. The U entry uses the T212 size code
        /// against the S162 stud.
        /// </summary>
        public static StudMemberType VELRANEX_362T212_33 => new StudMemberType(VELRANEX_HowickFRAMA3200, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "VELRANEX 362T212-33",
            Id = System.Guid.Parse("7162034b-1cd3-4d0f-aed1-db81f6e8c499"),
            Color = ColorTranslator.FromHtml("#E63244")
        };

        //VELRANEX_HowickFRAMA5600
        public static StudMemberType VELRANEX_600S162_54 => new StudMemberType(VELRANEX_HowickFRAMA5600, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.054,
            Name = "VELRANEX 600S162-54",
            Id = System.Guid.Parse("c54de337-eeff-484f-82c6-56cb17b1c576"),
            Color = ColorTranslator.FromHtml("#DC9D00")
        };

        /// <summary>
        /// This is the U partner of the 600S162 stud on the 5600 machine, and both are set to
        /// 0.054.
        /// </summary>
        public static StudMemberType VELRANEX_600T212_54 => new StudMemberType(VELRANEX_HowickFRAMA5600, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.054,
            Name = "VELRANEX 600T212-54",
            Id = System.Guid.Parse("9bac724c-68e8-4dff-b328-e1c50139d2d5"),
            Color = ColorTranslator.FromHtml("#4C9141")
        };

        //FinishFrame_FRAMA7600_75
        public static StudMemberType FinishFrame_75S50_16 => new StudMemberType(FinishFrame_FRAMA7600_75, StudSection.C)
        {
            LengthUnits = LengthUnits.Millimeters,
            MaterialThickness = 1.6,
            Name = "FF 75S50-1.6",
            Id = System.Guid.Parse("97ff22a9-6d63-4308-810a-6fc0388069ae"),
            Color = ColorTranslator.FromHtml("#E63244")
        };

        //Brineno_MF1600_89x41x080
        public static StudMemberType Brineno_MF1600_89x41x080_Stud => new StudMemberType(Brineno_MF1600_89x41, StudSection.C)
        {
            LengthUnits = LengthUnits.Millimeters,
            MaterialThickness = 0.8,
            Name = "Brineno MF1600 89x41x080 Stud",
            Id = System.Guid.Parse("2539352c-df2d-417e-bc26-dcc26e96bfdb"),
            Color = ColorTranslator.FromHtml("#554780")
        };

        //Brineno_MF1600_140x41x080
        public static StudMemberType Brineno_MF1600_140x41x080_Stud => new StudMemberType(Brineno_MF1600_140x41, StudSection.C)
        {
            LengthUnits = LengthUnits.Millimeters,
            MaterialThickness = 0.8,
            Name = "Brineno MF1600 140x41x080 Stud",
            Id = System.Guid.Parse("db69591f-a850-4918-a932-ad143c49f5d3"),
            Color = ColorTranslator.FromHtml("#FFAEBC")
        };

        //Sync_FRAMA_70x39
        public static StudMemberType SYNC_70x39x080_Stud => new StudMemberType(Sync_FRAMA_70x39, StudSection.C)
        {
            LengthUnits = LengthUnits.Millimeters,
            MaterialThickness = 0.8,
            Name = "SYNC 70x39x080 Stud",
            Id = System.Guid.Parse("a7cfb07b-3c56-48ad-a83e-0eca627259cd"),
            Color = ColorTranslator.FromHtml("#6488ff")
        };

        //RENLETIAStudio_FRAMA_89x41x10
        public static StudMemberType RENLETIAStudio_89x41x120_Stud => new StudMemberType(RENLETIAStudio_FRAMA_89x41x10, StudSection.C)
        {
            LengthUnits = LengthUnits.Millimeters,
            MaterialThickness = 1.2,
            Name = "RENLETIAStudio_89x41x120_Stud",
            Id = System.Guid.Parse("bccab8b8-debb-4cd5-8110-4099945b06db"),
            Color = ColorTranslator.FromHtml("#EDFF21")
        };
        /// <summary>
        /// This track takes StudSection.U on the same machine as the stud above, and both use
        /// millimetres and 1.2. The "x120" in the name matches 1.2 the way "x080" matches 0.8 in
        /// the millimetre entries above. Unlike most entries, the Name text here reads the same as
        /// the property name.
        /// </summary>
        public static StudMemberType RENLETIAStudio_89x41x120_Track => new StudMemberType(RENLETIAStudio_FRAMA_89x41x10, StudSection.U)
        {
            LengthUnits = LengthUnits.Millimeters,
            MaterialThickness = 1.2,
            Name = "RENLETIAStudio_89x41x120_Track",
            Id = System.Guid.Parse("97d5f14e-79dc-41ba-97e8-b9218261a502"),
            Color = ColorTranslator.FromHtml("#91a372")
        };


        //AlvaTor_Frama5600_362S175
        public static StudMemberType BrimeRo_5600_362S175_33 => new StudMemberType(AlvaTor_Frama5600_362S175, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "BrimeRo_5600_362S175-33",
            Id = System.Guid.Parse("0c8cae63-09a4-4657-b492-a1aa9a7ff92d"),
            Color = ColorTranslator.FromHtml("#34725b")
        };
        
        /// <summary>
        /// This T225 track uses the same machine member as the S175 studs, so in this group one
        /// machine serves both sections. The entries alternate C then U for each gauge.
        /// </summary>
        public static StudMemberType BrimeRo_5600_362T225_33 => new StudMemberType(AlvaTor_Frama5600_362S175, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "BrimeRo_5600_362T225-33",
            Id = System.Guid.Parse("de4efa88-ae45-432e-a2fa-714055489f27"),
            Color = ColorTranslator.FromHtml("#15b6f2")
        };
        
        /// <summary>
        /// This is the C entry for gauge 43, and the suffix pairs with 0.043.
        /// </summary>
        public static StudMemberType BrimeRo_5600_362S175_43 => new StudMemberType(AlvaTor_Frama5600_362S175, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.043,
            Name = "BrimeRo_5600_362S175-43",
            Id = System.Guid.Parse("8bf57a16-b1e3-4aef-bf57-94bfdc8d3c99"),
            Color = ColorTranslator.FromHtml("#f009a6")
        };
        
        /// <summary>
        /// This is the U entry for gauge 43, and it keeps the thickness of the stud entry just
        /// above.
        /// </summary>
        public static StudMemberType BrimeRo_5600_362T225_43 => new StudMemberType(AlvaTor_Frama5600_362S175, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.043,
            Name = "BrimeRo_5600_362T225-43",
            Id = System.Guid.Parse("6ed34a1a-46d1-4e19-a41e-f537abbd0773"),
            Color = ColorTranslator.FromHtml("#21dce0")
        };
        
        /// <summary>
        /// This is the thickest C gauge on this machine, with 0.054 for "-54".
        /// </summary>
        public static StudMemberType BrimeRo_5600_362S175_54 => new StudMemberType(AlvaTor_Frama5600_362S175, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.054,
            Name = "BrimeRo_5600_362S175-54",
            Id = System.Guid.Parse("4bbd6d6b-29f4-4b8b-828c-e62ba1e70d53"),
            Color = ColorTranslator.FromHtml("#b94f96")
        };
        
        /// <summary>
        /// This U entry closes the group. It gives the machine three C and U pairs, at 0.033, 0.043
        /// and 0.054.
        /// </summary>
        public static StudMemberType BrimeRo_5600_362T225_54 => new StudMemberType(AlvaTor_Frama5600_362S175, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.054,
            Name = "BrimeRo_5600_362T225-54",
            Id = System.Guid.Parse("251657c9-0a7f-42e2-8c42-e471b490632a"),
            Color = ColorTranslator.FromHtml("#06ed23")
        };

        // AlvaTor_Frama7600_362S200
        public static StudMemberType BrimeRo_7600_362S200_33 => new StudMemberType(AlvaTor_Frama7600_362S200, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "BrimeRo_7600_362S200-33",
            Id = System.Guid.Parse("922a98d8-01d2-4c3d-9504-7639332faeec"),
            Color = ColorTranslator.FromHtml("#76ce42")
        };

        /// <summary>
        /// In this group the stud size S200 pairs with the track size T250, all on one machine
        /// member. The entries alternate section C and section U for each gauge, as in the group
        /// above.
        /// </summary>
        public static StudMemberType BrimeRo_7600_362T250_33 => new StudMemberType(AlvaTor_Frama7600_362S200, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "BrimeRo_7600_362T250-33",
            Id = System.Guid.Parse("2803923c-37c3-4fba-8bbc-599076df8166"),
            Color = ColorTranslator.FromHtml("#22c4b9")
        };

        /// <summary>
        /// This is the C entry for gauge 43 on the 362S200 machine.
        /// </summary>
        public static StudMemberType BrimeRo_7600_362S200_43 => new StudMemberType(AlvaTor_Frama7600_362S200, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.043,
            Name = "BrimeRo_7600_362S200-43",
            Id = System.Guid.Parse("79c77f06-2f96-434c-85b2-22cfd124c4d4"),
            Color = ColorTranslator.FromHtml("#699036")
        };

        /// <summary>
        /// This U entry matches the 0.043 stud above. Only the section, name, Id and colour differ.
        /// </summary>
        public static StudMemberType BrimeRo_7600_362T250_43 => new StudMemberType(AlvaTor_Frama7600_362S200, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.043,
            Name = "BrimeRo_7600_362T250-43",
            Id = System.Guid.Parse("9e9375ae-8f4c-48d6-b231-bab24d4bf3a7"),
            Color = ColorTranslator.FromHtml("#d86c64")
        };

        /// <summary>
        /// This is the C entry for gauge 54, with 0.054 for the "-54" suffix.
        /// </summary>
        public static StudMemberType BrimeRo_7600_362S200_54 => new StudMemberType(AlvaTor_Frama7600_362S200, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.054,
            Name = "BrimeRo_7600_362S200-54",
            Id = System.Guid.Parse("e0768a2b-a2ee-4627-ab35-bcf331d564d6"),
            Color = ColorTranslator.FromHtml("#8cdbc6")
        };

        /// <summary>
        /// This U entry closes the 362S200 group with the third C and U pair.
        /// </summary>
        public static StudMemberType BrimeRo_7600_362T250_54 => new StudMemberType(AlvaTor_Frama7600_362S200, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.054,
            Name = "BrimeRo_7600_362T250-54",
            Id = System.Guid.Parse("6f57d891-32b3-48c0-96fe-ec2a477507dc"),
            Color = ColorTranslator.FromHtml("#245855")
        };

        // AlvaTor_Frama7600_600S200
        public static StudMemberType BrimeRo_7600_600S200_33 => new StudMemberType(AlvaTor_Frama7600_600S200, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "BrimeRo_7600_600S200-33",
            Id = System.Guid.Parse("8b2b361f-7d3d-4f8f-abc3-0dad968cc96b"),
            Color = ColorTranslator.FromHtml("#a9bb13")
        };

        /// <summary>
        /// This group repeats the S200 and T250 pairing at the 600 depth, on its own machine
        /// member. The first pair is at 0.033.
        /// </summary>
        public static StudMemberType BrimeRo_7600_600T250_33 => new StudMemberType(AlvaTor_Frama7600_600S200, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.033,
            Name = "BrimeRo_7600_600T250-33",
            Id = System.Guid.Parse("ed45cea1-1d52-4246-bbb0-4e998282f69e"),
            Color = ColorTranslator.FromHtml("#0259c4")
        };

        /// <summary>
        /// This is the C entry for gauge 43 in the 600S200 group.
        /// </summary>
        public static StudMemberType BrimeRo_7600_600S200_43 => new StudMemberType(AlvaTor_Frama7600_600S200, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.043,
            Name = "BrimeRo_7600_600S200-43",
            Id = System.Guid.Parse("a5598455-a893-4107-9e87-9d175dd64f95"),
            Color = ColorTranslator.FromHtml("#3a32af")
        };

        /// <summary>
        /// This is the U partner at 0.043. A new pair here would need two new Guid literals, one
        /// for each section.
        /// </summary>
        public static StudMemberType BrimeRo_7600_600T250_43 => new StudMemberType(AlvaTor_Frama7600_600S200, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.043,
            Name = "BrimeRo_7600_600T250-43",
            Id = System.Guid.Parse("6097fbe9-9dd4-47ec-a423-23eb0eae6c06"),
            Color = ColorTranslator.FromHtml("#d2d45e")
        };

        /// <summary>
        /// This is the C entry for gauge 54. It uses the same thickness pattern as the other
        /// groups.
        /// </summary>
        public static StudMemberType BrimeRo_7600_600S200_54 => new StudMemberType(AlvaTor_Frama7600_600S200, StudSection.C)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.054,
            Name = "BrimeRo_7600_600S200-54",
            Id = System.Guid.Parse("5cf39d3e-dab3-4251-8e12-9cc0fa9d49ea"),
            Color = ColorTranslator.FromHtml("#869424")
        };

        /// <summary>
        /// This U entry closes the 600S200 group. The generic stud after it takes no machine member
        /// and passes its units and section as constructor arguments instead.
        /// </summary>
        public static StudMemberType BrimeRo_7600_600T250_54 => new StudMemberType(AlvaTor_Frama7600_600S200, StudSection.U)
        {
            LengthUnits = LengthUnits.Inches,
            MaterialThickness = 0.054,
            Name = "BrimeRo_7600_600T250-54",
            Id = System.Guid.Parse("6deaa2f0-6424-401e-894f-9483963bac9c"),
            Color = ColorTranslator.FromHtml("#88bb9e")
        };

        // Generic Studs
        public static StudMemberType Generic_400S200_54 => new StudMemberType(4, 2, 0.5, 0.054, LengthUnits.Inches, StudSection.C)
        {
            Name = "Generic 400S200-54",
            Id = System.Guid.Parse("556d077e-7e18-4884-9bca-5517d916b591"),
            Color = ColorTranslator.FromHtml("#e0b2ed"),
        };

        /// <summary>
        /// HSSMemberType is created with its parameterless constructor, so Width and Height come
        /// only from this initializer, both set to 4. No LengthUnits or MaterialThickness is
        /// assigned here, unlike most stud entries above.
        /// </summary>
        public static HSSMemberType Tube_4x4 => new HSSMemberType()
        {
            Name = "4x4 Tube",
            Width = 4,
            Height = 4,
            Id = System.Guid.Parse("ae840310-c27d-44db-9676-186eecf75d14"),
            Color = ColorTranslator.FromHtml("#D2B48C"),
        };
    }
}
