/*
 * Builds a frame converter that turns a Revit host element and its structural framing into a
 * RenraNex Structure. The frame converter is configured from three optional inputs: an element
 * condition passed straight into FrameConverter, a member converter with a default, and a name
 * converter. The base class's own condition wrapping is switched off, so the only condition in
 * play is the one FrameConverter receives. Each converted Structure is wrapped in GH_Structure for
 * output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Revit.GH.Params;
using RenraNex.Revit.Interop.FromRevit;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Extensions;
using STUDIO.GH.Params;
using System;
using System.Drawing;

namespace RenraNex.Revit.GH.Components.FromRevit
{
    public class FrameConverter_Component : ConverterComponent<RenraNex.Structures.Structure>
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("d91d6410-9d3a-4d4a-b9fd-3e9914fe8ea9");

        /// <summary>
        /// Overrides the true set by ConverterComponent&lt;T&gt;. As a result, the base hidden
        /// Condition input is never registered and ApplyCondition is never called.
        /// </summary>
        protected override bool SupportsConditions => false;

        public FrameConverter_Component() : base("Frame Converter", "FrameConv", "Convert a Revit host element and its structural framing members to a RenraNex frame", "RenraNex.Revit", "Converters")
        {
        }

        protected override void RegisterConverterInputParams(ParamRegistry registry)
        {
            // This input has no key and is read back by its display name in CreateTypedConverter.
            registry.AddCondition<Autodesk.Revit.DB.Element>("Element Condition", "C", "Optional condition used to filter structural framing elements. Uses bounding box by default").Optional();

            registry.Add<Converter_Param<Member>>("Member Converter", "M", "Converter used for structural framing members").Optional();
            registry.Add<Converter_Param<string>>("Name Converter", "N", "Optional name converter").Optional();
        }

        protected override IConverter<RenraNex.Structures.Structure> CreateTypedConverter(STUDIO.GH.Components.Keyed.ParamAccess access, Autodesk.Revit.DB.Document doc)
        {
            // With no condition connected, c is null and FrameConverter is left to its own
            // filtering.
            var c = access.Condition<Autodesk.Revit.DB.Element>("Element Condition").OrNull();

            // When no member converter is connected, MemberConverter.Default() is used, so m is
            // never left empty by a missing input.
            var m = access.Item<GH_Converter<Member>, IConverter<Member>>("Member Converter").Or(MemberConverter.Default());
            // A null name converter is assigned as is.
            var n = access.Item<GH_Converter<string>, IConverter<string>>("Name Converter").OrNull();

            return new FrameConverter(m, c) { NameConverter = n };
        }

        /// <summary>
        /// Wraps each Structure result for the Result output and for downstream uses of the output
        /// converter.
        /// </summary>
        protected override IGH_Goo CreateTypedResultGoo(RenraNex.Structures.Structure result)
        {
            return new GH_Structure(result);
        }
    }
}
