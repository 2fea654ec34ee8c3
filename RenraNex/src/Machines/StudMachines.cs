/*
 * Builds a catalog of preconfigured stud machines, each exposed as a static property whose getter
 * constructs a new StudMachine. Each machine gets profile dimensions, a list of operation objects,
 * an exporter with its units (and, for most, a CSV variant flag), and a fixed Guid. Nothing is
 * cached or shared between properties or between reads: every access allocates a fresh machine,
 * operations list and exporter. Changes a caller makes to a returned machine therefore never reach
 * the next caller. Dimensions and operation arguments use the same unit scale as the exporter's
 * ExportUnits, which is inches for some entries and millimetres for others.
 */
using System;
using System.Collections.Generic;
using STUDIO.Core.Geometry.Units;
using RenraNex.Export;
using RenraNex.Operations;
using RenraNex.Operations.StudOperations;

namespace RenraNex.Machines
{
    /// <summary>
    /// Holds no fields, only getters. Two reads of the same property return different objects, so
    /// the Id parsed in each getter is what identifies a configuration across instances. The 23
    /// properties here each parse a different Guid literal.
    /// </summary>
    public static class StudMachines
    {        
        /// <summary>
        /// One of only two entries with SupportsRibbedStuds set to true; every other machine here
        /// sets it to false. LengthUnits is not assigned, so it keeps the StudMachine default,
        /// while the numbers sit on the same inch scale as ExportUnits. EndTrussPunch receives
        /// Width, LipWidth and Height as its second to fourth arguments, and NotchPunch and
        /// SwageOperation both receive Width as their second argument.
        /// </summary>
        public static StudMachine HowickXTENDA3600_3625x1625
        {
            get
            {
                // The list holds nine operations, ending with BoltHolePunch. ServiceHolePunch is
                // given the same value for both of its arguments here.
                return new StudMachine("Howick XTENDA 3600 3625x1625")
                {
                    Width = 3.625,
                    Height = 1.625,
                    LipWidth = 0.5,
                    SupportsRibbedStuds = true,
                    Operations = new List<StudOperationType>
                    {                        
                        new DimplePunch(0.1875,"DIMPLE"),
                        new EndTrussPunch(1.0,3.625,0.5,1.625,"END_TRUSS"),
                        new FlangeSlotPunch(0.1875,1.5,0.197,"FLANGE_SLOT"),
                        new LipCutPunch(1.875,0.5,"LIP_CUT"),
                        new NotchPunch(1.875,3.625,"NOTCH"),
                        new ServiceHolePunch(1.343,1.343,"SERVICE_HOLE"),
                        new SwageOperation(2.165,3.625,"SWAGE"),
                        new WebThreePunch(1.3495,0.0703125,0.0703125,true,"WEB"),
                        new BoltHolePunch(0.137, "BOLT"),
                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = true,
                        ExportUnits = LengthUnits.Inches
                    },
                    Id = Guid.Parse("cdc0f267-027d-4c88-ac19-c20640204ceb")
                };
            }
        }

        /// <summary>
        /// The second entry with SupportsRibbedStuds true. Its LipWidth of 0.3125 is repeated in
        /// EndTrussPunch and in all three LipCutPunch entries. DimplePunch and LipCutPunch each
        /// appear three times: once without a face, and once each through the overload taking a
        /// StudProfileFace for the left and right flange or lip. Each copy has its own label
        /// string, so the list holds thirteen operations.
        /// </summary>
        public static StudMachine OBVAREN_XTENDA_3625x1625
        {
            get
            {
                return new StudMachine("OBVAREN XTENDA")
                {
                    Width = 3.625,
                    Height = 1.625,
                    LipWidth = 0.3125,
                    SupportsRibbedStuds = true,
                    Operations = new List<StudOperationType>
                    {
                        new DimplePunch(0.1875,"DIMPLE"),
                        new DimplePunch(0.1875,StudProfileFace.LeftFlange,"DIMPLE_L"),
                        new DimplePunch(0.1875,StudProfileFace.RightFlange,"DIMPLE_R"),
                        new EndTrussPunch(1.0,3.625,0.3125,1.625,"END_TRUSS"),
                        new FlangeSlotPunch(0,1.1875,0.1875,"FLANGE_SLOT"),
                        new LipCutPunch(1.875,0.3125,"LIP_CUT"),
                        new LipCutPunch(1.875,0.3125,StudProfileFace.LeftLip,"LIP_CUT_L"),
                        new LipCutPunch(1.875,0.3125,StudProfileFace.RightLip,"LIP_CUT_R"),
                        new NotchPunch(1.875,3.625,"NOTCH"),
                        new ServiceHolePunch(3,1.5,"SERVICE_HOLE"),
                        new SwageOperation(2.1875,3.625,"SWAGE"),
                        new WebThreePunch(1.375,0.0625,0.0625,true,"WEB"),
                        new BoltHolePunch(0.25, "BOLT"),
                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = true,
                        ExportUnits = LengthUnits.Inches
                    },
                    Id = Guid.Parse("32a39337-1b85-4e9a-b683-a92c0ecda108")
                };
            }
        }

        /// <summary>
        /// Width 6 is passed as the second argument of EndTrussPunch, NotchPunch and
        /// SwageOperation. Height 1.75 is the fourth argument of EndTrussPunch. The exporter has
        /// UseCsvVersion2 set to false, and the operation list has no BoltHolePunch, leaving eight
        /// entries.
        /// </summary>
        public static StudMachine BRIRIVIK_HowickFRAMA5600_6x175
        {
            get
            {
                return new StudMachine("BRIRIVIK Howick FRAMA 5600 6x175")
                {
                    Width = 6,
                    Height = 1.75,
                    LipWidth = 0.41,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                        new DimplePunch(0.1875,"DIMPLE"),
                        new EndTrussPunch(0.625,6,0.5,1.75,"END_TRUSS"),
                        new FlangeSlotPunch(0.125,1.5,0.25,"FLANGE_SLOT"),
                        new LipCutPunch(1.8125,0.5,"LIP_CUT"),
                        new NotchPunch(1.875,6,"NOTCH"),
                        new ServiceHolePunch(3,1.5,"SERVICE_HOLE"),
                        new SwageOperation(2.1875,6,"SWAGE"),
                        new WebThreePunch(2.1875,0.25,0.0703125,true,"WEB"),
                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = false,
                        ExportUnits = LengthUnits.Inches
                    },
                    Id = Guid.Parse("662f3ed6-458d-4d51-a04c-0e8d2438f2be")
                    
                };
            }
        }

        /// <summary>
        /// Has the same eight operation types in the same order as the 6-wide entry above. Width 4
        /// and Height 2.0 replace the corresponding arguments of EndTrussPunch, NotchPunch and
        /// SwageOperation, and LipCutPunch and NotchPunch share a first argument of 2.125.
        /// UseCsvVersion2 is again false.
        /// </summary>
        public static StudMachine BRIRIVIK_HowickFRAMA5600_4x2
        {
            get
            {
                return new StudMachine("BRIRIVIK Howick FRAMA 5600 4x2")
                {
                    Width = 4,
                    Height = 2.0,
                    LipWidth = 0.5,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                        new DimplePunch(0.1875,"DIMPLE"),
                        new EndTrussPunch(0.625,4,0.5,2.0,"END_TRUSS"),
                        new FlangeSlotPunch(0.25,1.5,0.25,"FLANGE_SLOT"),
                        new LipCutPunch(2.125,0.5,"LIP_CUT"),
                        new NotchPunch(2.125,4,"NOTCH"),
                        new ServiceHolePunch(3,1.5,"SERVICE_HOLE"),
                        new SwageOperation(2.1875,4,"SWAGE"),
                        new WebThreePunch(1.0,0.25,0.0703125,true,"WEB"),
                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = false,
                        ExportUnits = LengthUnits.Inches
                    },
                    Id =Guid.Parse("fd8abd98-2b84-414a-9692-d6b68a569e71")
                };
            }
        }

        /// <summary>
        /// EndTrussPunch here takes 3.625, 0.41 and 1.75, which equal this machine's Width,
        /// LipWidth and Height. LipCutPunch also uses 0.41 as its second argument. The list mirrors
        /// the 4-wide entry's eight types and order, and UseCsvVersion2 stays false.
        /// </summary>
        public static StudMachine BRIRIVIK_HowickFRAMA3200_3625x175
        {
            get
            {
                return new StudMachine ("BRIRIVIK Howick FRAMA 3200 3625x175")
                {
                    Width = 3.625,
                    Height = 1.75,
                    LipWidth = 0.41,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                        new DimplePunch(0.1875,"DIMPLE"),
                        new EndTrussPunch(1.120,3.625,0.41,1.75,"END_TRUSS"),
                        new FlangeSlotPunch (0.125,1.5,0.25,"FLANGE_SLOT"),
                        new LipCutPunch(1.8125,0.41,"LIP_CUT"),
                        new NotchPunch(1.875,3.625,"NOTCH"),
                        new ServiceHolePunch(3,1.5,"SERVICE_HOLE"),
                        new SwageOperation(2.1875,3.625,"SWAGE"),
                        new WebThreePunch(1.0,0.25,0.0703125,true,"WEB"),

                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = false,
                        ExportUnits = LengthUnits.Inches
                    },
                    Id =Guid.Parse("c7b921c6-c89c-43fd-bb7d-b721840b76cc")
                };
            }
        }

        /// <summary>
        /// The display name passed to the constructor does not repeat this property's prefix, so
        /// callers looking up by name must use the constructor string rather than the property
        /// name. The operation list starts with BoltHolePunch and passes false as the WebThreePunch
        /// flag, where the entries above pass true.
        /// </summary>
        public static StudMachine Wolf_HowickFRAMA5600_350x1625
        {
            get
            {
                // EndTrussPunch receives 3.5, 0.5 and 1.625, matching Width, LipWidth and Height.
                // Width 3.5 is also the second argument of NotchPunch and SwageOperation.
                return new StudMachine("Ridgeline Framers Howick FRAMA 5600 350x1625")
                {
                    Width = 3.5,
                    Height = 1.625,
                    LipWidth = 0.5,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                       new BoltHolePunch(0.25,"BOLT"),
                       new ServiceHolePunch(3,1.5,"SERVICE_HOLE"),
                       new WebThreePunch(1.00,0.0625,0.0625,false,"WEB"),
                       new NotchPunch(1.875,3.5,"NOTCH"),
                       new LipCutPunch(1.875,0.5,"LIP_CUT"),
                       new SwageOperation(1.875,3.5,"SWAGE"),
                       new DimplePunch(0.25,"DIMPLE"),
                       new EndTrussPunch(1,3.5,0.5,1.625,"END_TRUSS"),
                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = true,
                        ExportUnits = LengthUnits.Inches
                    },
                    Id =Guid.Parse("4664d10b-3f60-4104-8c34-3ae1b0707ce9")
                };
            }
        }
        
        /// <summary>
        /// Holds the same eight operations, in the same order, as the 3.5-wide entry above. Width
        /// 5.5 replaces 3.5 in NotchPunch, SwageOperation and EndTrussPunch, and the WebThreePunch
        /// first argument becomes 1.9375 instead of 1.00. The name, Id and dimensions change
        /// accordingly, and the exporter settings are identical.
        /// </summary>
        public static StudMachine Wolf_HowickFRAMA5600_550x1625
        {
            get
            {
                return new StudMachine("Ridgeline Framers Howick FRAMA 5600 550x1625")
                {
                    Width = 5.5,
                    Height = 1.625,
                    LipWidth = 0.5,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                       new BoltHolePunch(0.25,"BOLT"),
                       new ServiceHolePunch(3,1.5,"SERVICE_HOLE"),
                       new WebThreePunch(1.9375,0.0625,0.0625,false,"WEB"),
                       new NotchPunch(1.875,5.5,"NOTCH"),
                       new LipCutPunch(1.875,0.5,"LIP_CUT"),
                       new SwageOperation(1.875,5.5,"SWAGE"),
                       new DimplePunch(0.25,"DIMPLE"),
                       new EndTrussPunch(1d,5.5,0.5,1.625,"END_TRUSS"),
                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = true,
                        ExportUnits = LengthUnits.Inches
                    },
                    Id =Guid.Parse("3da91024-4447-4bc4-b920-7e357ab93738")
                };
            }
        }
        
        /// <summary>
        /// Has no EndTrussPunch. It holds two ServiceHolePunch entries, and only the first sets
        /// Name through an object initializer, as does the OffsetWebHolesPunch entry. The offsets
        /// passed to OffsetWebHolesPunch are symmetric around zero: -3.75 and 3.75 give two
        /// positions 7.5 apart. Height is 1.625 even though the property name ends in a different
        /// figure.
        /// </summary>
        public static StudMachine Wolf_HowickFRAMA7800_10x2
        {
            get
            {
                // WebTabPunch is given a list with two offsets, -2.15625 and 2.15625, which are
                // also symmetric around zero. DimpleSlotPunch and FlangeHolePunch appear only in
                // this and the next two 7800-series entries and in the two 200-height entries at
                // the end.
                return new StudMachine("Ridgeline Framers Howick FRAMA 7800 10x2")
                {
                    Width = 10,
                    Height = 1.625,
                    LipWidth = 0.625,                    
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                       new ServiceHolePunch(5.5,5.5,"SWAGED_SERVICE_HOLE"){Name="SwagedService"},
                       new WebTabPunch(new List<double>{-2.15625,2.15625},2,1.75,"TAB"),
                       new ServiceHolePunch(3,1.5,"SERVICE_HOLE"),
                       new OffsetWebHolesPunch(new double[]{-3.75,3.75},0.25,"BOLT"){Name="Bolt"},
                       new NotchPunch(2.1875,10,"NOTCH"),
                       new LipCutPunch(2.1875,0.625,"LIP_CUT"),
                       new SwageOperation(2.1875,10,"SWAGE"),
                       new DimplePunch(0.25,"DIMPLE"),
                       new DimpleSlotPunch(0.25,2.1875,"SLOT_DIMPLE"),
                       new FlangeHolePunch(0.0,0.09375,"INDEX")
                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = true,
                        ExportUnits = LengthUnits.Inches
                    },
                    Id = Guid.Parse("ec4b2567-9622-4d64-87d8-0af0749edd36")
                };
            }
        }

        /// <summary>
        /// Uses the same ten operation types, order and Name initializers as the 10-wide entry.
        /// Width 12 feeds NotchPunch and SwageOperation, and the offset array grows to four values.
        /// Traced: -4.75 to -2.75 and 2.75 to 4.75 are each 2.0 apart, and the two inner values are
        /// 5.5 apart across zero.
        /// </summary>
        public static StudMachine Wolf_HowickFRAMA7800_12x2
        {
            get
            {
                return new StudMachine("Ridgeline Framers Howick FRAMA 7800 12x2")
                {
                    Width = 12,
                    Height = 1.625,
                    LipWidth = 0.625,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                       new ServiceHolePunch(5.5,5.5,"SWAGED_SERVICE_HOLE"){Name="SwagedService"},
                       new WebTabPunch(new List<double>{-2.15625,2.15625},2,1.75,"TAB"),
                       new ServiceHolePunch(3,1.5,"SERVICE_HOLE"),
                       new OffsetWebHolesPunch(new double[]{-4.75,-2.75,2.75,4.75},0.25,"BOLT"){Name="Bolt"},
                       new NotchPunch(2.1875,12,"NOTCH"),
                       new LipCutPunch(2.1875,0.625,"LIP_CUT"),
                       new SwageOperation(2.1875,12,"SWAGE"),
                       new DimplePunch(0.25,"DIMPLE"),
                       new DimpleSlotPunch(0.25,2.1875,"SLOT_DIMPLE"),
                       new FlangeHolePunch(0.0,0.09375,"INDEX")
                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = true,
                        ExportUnits = LengthUnits.Inches
                    },
                    Id = Guid.Parse("4530d74e-a80d-40ff-8302-25789f093080")
                };
            }
        }

        /// <summary>
        /// Differs from the 12-wide entry in Width 14, which feeds NotchPunch and SwageOperation,
        /// and in the offset array. Here it holds six values symmetric around zero. Neighbours on
        /// each side are 2.0 apart (-5.75, -3.75, -1.75), and the innermost pair -1.75 and 1.75 are
        /// 3.5 apart.
        /// </summary>
        public static StudMachine Wolf_HowickFRAMA7800_14x2
        {
            get
            {
                return new StudMachine("Ridgeline Framers Howick FRAMA 7800 14x2")
                {
                    Width = 14,
                    Height = 1.625,
                    LipWidth = 0.625,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                       new ServiceHolePunch(5.5,5.5,"SWAGED_SERVICE_HOLE"){Name="SwagedService"},
                       new WebTabPunch(new List<double>{-2.15625,2.15625},2,1.75,"TAB"),
                       new ServiceHolePunch(3,1.5,"SERVICE_HOLE"),
                       new OffsetWebHolesPunch(new double[]{-5.75,-3.75,-1.75,1.75,3.75,5.75},0.25,"BOLT"){Name="Bolt"},
                       new NotchPunch(2.1875,14,"NOTCH"),
                       new LipCutPunch(2.1875,0.625,"LIP_CUT"),
                       new SwageOperation(2.1875,14,"SWAGE"),
                       new DimplePunch(0.25,"DIMPLE"),
                       new DimpleSlotPunch(0.25,2.1875,"SLOT_DIMPLE"),
                       new FlangeHolePunch(0.0,0.09375,"INDEX")
                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = true,
                        ExportUnits = LengthUnits.Inches
                    },
                    Id = Guid.Parse("0292e059-c0f5-4830-b976-1bde3ec500cd")
                };
            }
        }

        /// <summary>
        /// The display name does not repeat this property's prefix. ServiceHolePunch gets the same
        /// value twice, 1.34375, as the first entry does with its 1.343 pair. NotchPunch and
        /// LipCutPunch share the first argument 1.90625, and EndTrussPunch receives Width, LipWidth
        /// and Height in its second to fourth positions.
        /// </summary>
        public static StudMachine Outsiders_HowickFRAMA3200_3625x1625
        {
            get
            {
                return new StudMachine("Summit Builders Howick FRAMA 3200 3625x1625")
                {
                    Width = 3.625,
                    Height = 1.625,
                    LipWidth = 0.5,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                       new BoltHolePunch(0.3125,"BOLT"),
                       new ServiceHolePunch(1.34375,1.34375,"SERVICE_HOLE"),
                       new WebThreePunch(1.0,0.0625,0.0625,false,"WEB"),
                       new NotchPunch(1.90625,3.625,"NOTCH"),
                       new LipCutPunch(1.90625,0.5,"LIP_CUT"),
                       new SwageOperation(1.96875,3.625,"SWAGE"),
                       new DimplePunch(0.25,"DIMPLE"),
                       new EndTrussPunch(1,3.625,0.5,1.625,"END_TRUSS"),
                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = true,
                        ExportUnits = LengthUnits.Inches
                    },
                    Id = Guid.Parse("4cc93eec-9ddf-4c44-af5e-1ca696674a63")
                };
            }
        }

        /// <summary>
        /// Sets LengthUnits explicitly to Inches, unlike the entries above, and uses a different
        /// exporter type that is configured only with ExportUnits. The label strings use mixed case
        /// and words such as Swage and LipNotch rather than the upper-case labels elsewhere. Any
        /// lookup by label therefore has to use this machine's own spelling.
        /// </summary>
        public static StudMachine SyneTix_F325iT
        {
            get
            {
                // FlangeNotchPunch takes a list naming both flanges as a single entry. Height 1.7
                // appears as its second argument and as the last argument of EndTrussPunch.
                return new StudMachine("SyneTix F325iT")
                {
                    LengthUnits = LengthUnits.Inches,
                    Width = 3.625,
                    Height = 1.7,
                    LipWidth = 0.5,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                        new SwageOperation(2.17,3.625,"Swage"),
                        new WebThreePunch(0.67,0.265,0.075,false,"BoltWithWebHoles"),
                        new NotchPunch(1.98,3.625,"WebNotch"),
                        new LipCutPunch(1.98,0.5,"LipNotch"),
                        new FlangeNotchPunch(1.98,1.7,0.5,new List<StudProfileFace> {StudProfileFace.LeftFlange, StudProfileFace.RightFlange},"Flange"),
                        new ServiceHolePunch(3.25,1.5,"LongService"),
                        new EndTrussPunch(1.25,3.625,0.5,1.7,"Chamfer"),
                        new DimplePunch(0.215,"Dimple1"),
                    },
                    MemberExporter = new FimExporter
                    {
                        ExportUnits = LengthUnits.Inches
                    },
                    Id = Guid.Parse("e0b8f4ab-c25e-4948-ac73-70dfdf101166")
                };
            }
        }
        
        /// <summary>
        /// Both LengthUnits and ExportUnits are Millimetre, so all figures are on a millimetre
        /// scale. Width 89 appears in SwageOperation, NotchPunch and EndTrussPunch. LipWidth 11.5
        /// appears in LipCutPunch, FlangeNotchPunch and EndTrussPunch, and Height 41 appears in
        /// FlangeNotchPunch and EndTrussPunch. As in the previous entry, one FlangeNotchPunch
        /// covers both flanges through a list.
        /// </summary>
        public static StudMachine FrameCAD_F325iTL
        {
            get
            {
                return new StudMachine("FrameCAD F325iT-L")
                {
                    LengthUnits = LengthUnits.Millimetre,
                    Width = 89,
                    Height = 41,
                    LipWidth = 11.5,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                        new SwageOperation(55.0,89,"SWAGE"),
                        new WebThreePunch(17.0,1.9,1.9,false,"WEB"),
                        new NotchPunch(48,89,"NOTCH"),
                        new LipCutPunch(48,11.5,"LIP_CUT"),
                        new FlangeNotchPunch(48,41,11.5,new List<StudProfileFace> {StudProfileFace.LeftFlange, StudProfileFace.RightFlange},"CHAMFERED_FLANGE_CUT"),
                        new ServiceHolePunch(34.2,34.2,"SERVICE_HOLE"),
                        new EndTrussPunch(31.7,89,11.5,41,"END_TRUSS"),
                        new DimplePunch(5.5,"DIMPLE"),
                    },
                    MemberExporter = new FimExporter
                    {
                        ExportUnits = LengthUnits.Millimetre
                    },
                    Id = Guid.Parse("610d2db9-34ed-4ef3-97d5-03bc50630ecd")
                };
            }
        }

        /// <summary>
        /// Holds the same eight operation types as the 3.5-wide entries, in a different order that
        /// starts with EndTrussPunch. EndTrussPunch receives Width 3.625, LipWidth 0.5 and Height
        /// 1.625. NotchPunch, LipCutPunch and SwageOperation share the first argument 1.875.
        /// </summary>
        public static StudMachine VELRANEX_HowickFRAMA3200 {
            get{
                return new StudMachine ("VELRANEX Howick FRAMA 3200 362S162")
                {
                    Width = 3.625,
                    Height = 1.625,
                    LipWidth = 0.5,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                        new EndTrussPunch(1,3.625,0.5,1.625,"END_TRUSS"),
                        new BoltHolePunch(0.25,"BOLT"),
                        new ServiceHolePunch(3,1.5,"SERVICE_HOLE"),
                        new WebThreePunch(1.0,0.0625,0.0625,false,"WEB"),
                        new DimplePunch(0.25, "DIMPLE"),
                        new LipCutPunch(1.875,0.5,"LIP_CUT"),
                        new NotchPunch(1.875,3.625,"NOTCH"),
                        new SwageOperation(1.875,3.625,"SWAGE"),
                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = true,
                        ExportUnits = LengthUnits.Inches
                    },
                    Id = Guid.Parse("adf820ae-6437-4d39-903f-6c402a7a4278")
                };
            }
        }

        /// <summary>
        /// Differs from the previous entry only in Width 6, which is passed to EndTrussPunch,
        /// NotchPunch and SwageOperation, in the WebThreePunch first argument (2.1875 instead of
        /// 1.0), and in the name and Id. Operation order and exporter settings are the same.
        /// </summary>
        public static StudMachine VELRANEX_HowickFRAMA5600 {
            get{
                return new StudMachine ("VELRANEX Howick FRAMA 5600 600S162")
                {
                    Width = 6,
                    Height = 1.625,
                    LipWidth = 0.5,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                        new EndTrussPunch(1,6,0.5,1.625,"END_TRUSS"),
                        new BoltHolePunch(0.25,"BOLT"),
                        new ServiceHolePunch(3,1.5,"SERVICE_HOLE"),
                        new WebThreePunch(2.1875,0.0625,0.0625,false,"WEB"),
                        new DimplePunch(0.25, "DIMPLE"),
                        new LipCutPunch(1.875,0.5,"LIP_CUT"),
                        new NotchPunch(1.875,6,"NOTCH"),
                        new SwageOperation(1.875,6,"SWAGE"),
                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = true,
                        ExportUnits = LengthUnits.Inches
                    },
                    Id = Guid.Parse("7c53995d-9da0-40ea-9e94-a1517557f813")
                };
            }
        }

        /// <summary>
        /// A millimetre profile whose EndTrussPunch arguments 75, 10 and 50 match Width, LipWidth
        /// and Height. It has no BoltHolePunch; the WebThreePunch entry carries the BOLT label
        /// instead. The exporter keeps UseCsvVersion2 false while exporting in millimetres.
        /// </summary>
        public static StudMachine ValreRo_FRAMA7600_75
        {
            get
            {
                return new StudMachine("ValreRo75")
                {
                    LengthUnits = LengthUnits.Millimetre,
                    Width = 75,
                    Height = 50,
                    LipWidth = 10,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                        new EndTrussPunch(25,75,10,50,"END_TRUSS"),
                        new ServiceHolePunch(34,34,"SERVICE_HOLE"),
                        new WebThreePunch(17,6.5,1.75,false,"BOLT"),
                        new DimplePunch(5,"DIMPLE"),
                        new LipCutPunch(52,10,"LIP_CUT"),
                        new NotchPunch(55,75,"NOTCH"),
                        new SwageOperation(55,75,"SWAGE"),
                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = false,
                        ExportUnits = LengthUnits.Millimetre
                    },
                    Id = Guid.Parse("e4f37410-1c40-43da-9268-28e05d0254e0")
                };
            }
        }

        /// <summary>
        /// Uses a third exporter type, again set only by ExportUnits. Unlike the list-based
        /// entries, FlangeNotchPunch appears twice here, once per flange through the single-face
        /// overload. OffsetWebHolesPunch gets -21.5 and 21.5, two positions 43 apart. Several
        /// labels contain spaces, so they differ in form from the underscore labels used elsewhere.
        /// </summary>
        public static StudMachine Accutech_MF1600_89x41
        {
            get
            {
                return new StudMachine("Accutech MF1600 89x41")
                {
                    LengthUnits = LengthUnits.Millimetre,
                        Width = 89,
                        Height = 41,
                        LipWidth = 15,
                        SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                        new DimplePunch(5.5,"DIMPLE"),
                        new EndTrussPunch(25,89,15,41,"END_TRUSS"),
                        new LipCutPunch(55,15,"LIP NOTCH"),
                        new NotchPunch(48,89,"WEB NOTCH"),
                        new ServiceHolePunch(80,40,"SERVICE HOLE"),
                        new SwageOperation(60,89,"SWAGE"),
                        new BoltHolePunch(6.75,"BOLT HOLE"),
                        new FlangeNotchPunch(48,41,15,StudProfileFace.LeftFlange,"FLANGECUT L"),
                        new FlangeNotchPunch(48,41,15,StudProfileFace.RightFlange,"FLANGECUT R"),
                        new OffsetWebHolesPunch(new []{-21.5,21.5},5.5,"TRIPLE WEB HOLE"),


                    },
                    MemberExporter = new MSHExporter
                    {
                        ExportUnits = LengthUnits.Millimetre
                    },
                    Id = Guid.Parse("e65d5a4a-e545-4c85-a24f-ad69d006ae2e")
                };
            }
        }

        /// <summary>
        /// Matches the 89-wide entry operation for operation. Width 140 replaces 89 in
        /// EndTrussPunch, NotchPunch and SwageOperation, and the OffsetWebHolesPunch values become
        /// -47 and 47, which are 94 apart.
        /// </summary>
        public static StudMachine Accutech_MF1600_140x41
        {
            get
            {
                return new StudMachine("Accutech MF1600 140x41")
                {
                    LengthUnits = LengthUnits.Millimetre,
                        Width = 140,
                        Height = 41,
                        LipWidth = 15,
                        SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                        new DimplePunch(5.5,"DIMPLE"),
                        new EndTrussPunch(25,140,15,41,"END_TRUSS"),
                        new LipCutPunch(55,15,"LIP NOTCH"),
                        new NotchPunch(48,140,"WEB NOTCH"),
                        new ServiceHolePunch(80,40,"SERVICE HOLE"),
                        new SwageOperation(60,140,"SWAGE"),
                        new BoltHolePunch(6.75,"BOLT HOLE"),
                        new FlangeNotchPunch(48,41,15,StudProfileFace.LeftFlange,"FLANGECUT L"),
                        new FlangeNotchPunch(48,41,15,StudProfileFace.RightFlange,"FLANGECUT R"),
                        new OffsetWebHolesPunch(new double[]{-47,47},5.5,"TRIPLE WEB HOLE"),


                    },
                    MemberExporter = new MSHExporter
                    {
                        ExportUnits = LengthUnits.Millimetre
                    },
                    Id = Guid.Parse("6be9c7f8-1ede-4ba5-a05a-dc5250556a99")
                };
            }
        }

        /// <summary>
        /// The display name does not repeat this property's prefix. Two ServiceHolePunch entries
        /// are present: the second, with arguments 100 and 52, is the one given a Name.
        /// WebThreePunch passes true for its flag in this millimetre profile.
        /// </summary>
        public static StudMachine Sync_FRAMA_70x39
        {
            get
            {
                return new StudMachine("Cobalt 70x39")
                {
                    LengthUnits = LengthUnits.Millimetre,
                    Width = 70,
                    Height = 39,
                    LipWidth = 10,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                        new EndTrussPunch(20,70,10,39,"END_TRUSS"),
                        new ServiceHolePunch(28,28,"SERVICE_HOLE"),
                        new ServiceHolePunch(100,52,"SLOT") {Name = "Slot" },
                        new WebThreePunch(15.5,1.75,1.75,true,"TRIPLEWEB"),
                        new DimplePunch(5,"DIMPLE"),
                        new LipCutPunch(52,10,"LIP_CUT"),
                        new NotchPunch(48,70,"NOTCH"),
                        new SwageOperation(55,70,"SWAGE"),
                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = false,
                        ExportUnits = LengthUnits.Millimetre
                    },
                    Id = Guid.Parse("af2ea2a5-bee3-4cb4-9316-659d7a997088")
                };
            }
        }

        /// <summary>
        /// Height is the fractional 41.3 and is repeated as the last argument of EndTrussPunch. The
        /// FlangeSlotPunch first argument, -4.35, is the only negative first argument among all
        /// FlangeSlotPunch entries in this class; the others are 0 or positive.
        /// </summary>
        public static StudMachine RENLETIAStudio_FRAMA_89x41x10
        {
            get
            {
                return new StudMachine("RENLETIA Studio - FRAMA - 89x41.3x10")
                {
                    LengthUnits = LengthUnits.Millimetre,
                    Width = 89,
                    Height = 41.3,
                    LipWidth = 10,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                        new DimplePunch(7,"DIMPLE"),
                        new EndTrussPunch(10,89,10,41.3,"END_TRUSS"),
                        new FlangeSlotPunch(-4.35,23,5,"DEFLECTION_SLOT"),
                        new LipCutPunch(46,10,"LIP_CUT"),
                        new NotchPunch(48,89,"NOTCH"),
                        new ServiceHolePunch(34.1,34.1,"SERVICE_HOLE"),
                        new SwageOperation(55,89,"SWAGE"),

                        new WebThreePunch(24,6,1.75,false,"WEB"),
                        new BoltHolePunch(6,"BOLT"),

                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = true,
                        ExportUnits = LengthUnits.Millimetre
                    },
                    Id = Guid.Parse("d7b7a41b-9e1b-4643-a699-0871fc2a673a")
                };
            }
        }

        /// <summary>
        /// The display name passed to the constructor is identical to the property name.
        /// EndTrussPunch receives Width 3.625, LipWidth 0.5 and Height 1.75. NotchPunch and
        /// LipCutPunch share the first argument 1.875.
        /// </summary>
        public static StudMachine AlvaTor_Frama5600_362S175
        {
            get
            {
                return new StudMachine("AlvaTor_Frama5600_362S175")
                {
                    LengthUnits = LengthUnits.Inches,
                    Width = 3.625,
                    Height = 1.75,
                    LipWidth = 0.5,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                        new DimplePunch(0.25,"DIMPLE"),
                        new EndTrussPunch(0.875,3.625,0.5,1.75,"END_TRUSS"),
                        new FlangeSlotPunch(0.0,1.25,0.25,"FLANGE_SLOT"),
                        new LipCutPunch(1.875,0.5,"LIP_CUT"),
                        new NotchPunch(1.875,3.625,"NOTCH"),
                        new ServiceHolePunch(3.0,1.5,"SERVICE_HOLE"),
                        new SwageOperation(2.125,3.625,"SWAGE"),

                        new WebThreePunch(0.9375,0.0625,0.0625,false,"WEB_HOLE"),
                        new BoltHolePunch(0.25,"BOLT_HOLE"),

                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = true,
                        ExportUnits = LengthUnits.Inches
                    },
                    Id = Guid.Parse("47642b24-0761-4370-953b-ea19ba20e4db")
                };
            }
        }

        /// <summary>
        /// Extends the nine-operation pattern of the previous entry with FlangeHolePunch and
        /// WebTabPunch, making eleven. WebTabPunch is given a single offset of 0.0, where the
        /// 7800-series entries pass two symmetric offsets. Height 2.0 is the fourth argument of
        /// EndTrussPunch.
        /// </summary>
        public static StudMachine AlvaTor_Frama7600_362S200
        {
            get
            {
                return new StudMachine("AlvaTor_Frama5600_362S200")
                {
                    LengthUnits = LengthUnits.Inches,
                    Width = 3.625,
                    Height = 2.0,
                    LipWidth = 0.5,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                        new DimplePunch(0.21875,"DIMPLE"),
                        new EndTrussPunch(1.0,3.625,0.5,2.0,"END_TRUSS"),
                        new FlangeSlotPunch(0.0,1.25,0.25,"FLANGE_SLOT"),
                        new LipCutPunch(2.125,0.5,"LIP_CUT"),
                        new NotchPunch(2.125,3.625,"NOTCH"),
                        new ServiceHolePunch(3.0,1.5,"SERVICE_HOLE"),
                        new SwageOperation(2.1875,3.625,"SWAGE"),

                        new WebThreePunch(0.8125,0.0625,0.0625,false,"WEB_HOLE"),
                        new BoltHolePunch(0.25,"BOLT_HOLE"),
                        new FlangeHolePunch(0.0,0.0625,"FLANGE_HOLE"),
                        new WebTabPunch(new List<double>{0.0},1.5,3,"TAB"),
                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = true,
                        ExportUnits = LengthUnits.Inches
                    },
                    Id = Guid.Parse("6dac78ca-8320-43ce-a68d-1e34dbbd3fe4")
                };
            }
        }

        /// <summary>
        /// Has the same eleven operation types and order as the previous entry. Width 6.0 feeds
        /// EndTrussPunch, NotchPunch and SwageOperation. The WebThreePunch first argument is 2, and
        /// the SwageOperation first argument is 2.125 rather than 2.1875.
        /// </summary>
        public static StudMachine AlvaTor_Frama7600_600S200
        {
            get
            {
                return new StudMachine("AlvaTor_Frama5600_600S200")
                {
                    LengthUnits = LengthUnits.Inches,
                    Width = 6.0,
                    Height = 2.0,
                    LipWidth = 0.5,
                    SupportsRibbedStuds = false,
                    Operations = new List<StudOperationType>
                    {
                        new DimplePunch(0.21875,"DIMPLE"),
                        new EndTrussPunch(1.0,6,0.5,2.0,"END_TRUSS"),
                        new FlangeSlotPunch(0.0,1.25,0.25,"FLANGE_SLOT"),
                        new LipCutPunch(2.125,0.5,"LIP_CUT"),
                        new NotchPunch(2.125,6.0,"NOTCH"),
                        new ServiceHolePunch(3.0,1.5,"SERVICE_HOLE"),
                        new SwageOperation(2.125,6.0,"SWAGE"),

                        new WebThreePunch(2,0.0625,0.0625,false,"WEB_HOLE"),
                        new BoltHolePunch(0.25,"BOLT_HOLE"),
                        new FlangeHolePunch(0.0,0.0625,"FLANGE_HOLE"),
                        new WebTabPunch(new List<double>{0.0},1.5,3,"TAB"),
                    },
                    MemberExporter = new HowickExporter
                    {
                        UseCsvVersion2 = true,
                        ExportUnits = LengthUnits.Inches
                    },
                    Id = Guid.Parse("593b37bb-dd90-4cd7-a7bf-c51c3dedac9a")
                };
            }
        }
    }
}
