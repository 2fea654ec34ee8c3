/*
 * Produces a converter that maps a structural framing element to a member justification, chosen by
 * a required Revit justification type. If the type cannot be read, no converter is created, so the
 * base class sets no outputs. Each result is output as its string form.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.Revit.Interop.FromRevit;
using STUDIO.GH.Components.Keyed;
using System;

namespace RenraNex.Revit.GH.Components.FromRevit
{
    public class JustificationConverter_Component : ConverterComponent<JustificationSpec>
    {
        public override Guid ComponentGuid => new("d197269b-9984-4069-9b4d-68e0762309b0");

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        public JustificationConverter_Component() : base("Justification Converter", "JustConv", "Convert a structural framing element to a member justification", "RenraNex.Revit", "Converters")
        {
        }

        protected override void RegisterConverterInputParams(ParamRegistry registry)
        {
            // Unlike the inputs of the other converters, this one is not marked Optional, so a
            // missing value is reported as an error.
            registry.AddEnum<RevitJustificationType>("Justification Type", "J", "Revit Justification Type");
        }

        protected override IConverter<JustificationSpec> CreateTypedConverter(ParamAccess access, Autodesk.Revit.DB.Document doc)
        {
            var j = access.Enum<RevitJustificationType>("Justification Type").Get();

            // Returning null tells the base SolveDerived to stop without setting the Converter or
            // Result outputs.
            if (access.HasErrors) { return null; }

            return new JustificationConverter(j);
        }

        protected override IGH_Goo CreateTypedResultGoo(JustificationSpec result)
        {
            // The result is output as text via ToString, not as a JustificationSpec object.
            return new GH_String(result.ToString());
        }
    }
}
