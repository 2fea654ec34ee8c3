/*
 * Runs a converter supplied on the Converter input against a single Revit element and publishes
 * the result together with the log entries the conversion produced. SolveDerived reads both inputs
 * and stops when the parameter access reports errors. Otherwise it creates a fresh
 * ConversionContext for the active document, converts the element, and turns each log entry into a
 * Grasshopper runtime message. The same entries are also emitted as a list on the Log output.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using RenraNex.Revit.GH.Components.Base;
using RenraNex.Revit.GH.Params;
using RenraNex.Revit.Interop.FromRevit;
using STUDIO.GH.Components.Keyed;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNex.Revit.GH.Components.FromRevit
{
    public class ConvertElement_Component : RevitDocumentComponent
    {
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new("f2a51075-e1e3-4ed2-b9b2-e363551c8c4e");

        public ConvertElement_Component() : base("Convert Element", "Conv", "Coonvert an element with a RenraNex Element Converter.", "RenraNex.Revit", "Converters") { }

        protected override void RegisterDerivedInputParams(ParamRegistry registry)
        {
            registry.AddElement("Element", "E", "Element");

            registry.Add<Converter_Param>("Converter", "C", "Converter");
        }

        protected override sealed void RegisterOutputSpecs(ParamRegistry registry)
        {
            registry.AddGeneric("Result", "R", "Result");

            registry.Add<LogEntry_Param>("Log", "L", "Messages emitted during conversion").AsList().Removable();
        }

        /// <summary>
        /// Both inputs are read before the single HasErrors check, so one early return covers a
        /// failure on either input.
        /// </summary>
        protected override void SolveDerived(ParamAccess access, Autodesk.Revit.DB.Document doc)
        {
            var e = access.Element("Element").Get();

            var converterGoo = access.Item<GH_Converter, IConverter>("Converter").GetGoo();

            // The goo wrapper is kept alongside the bare converter because its ToGoo call later
            // wraps the result in the Grasshopper type that matches this converter.
            var converter = converterGoo?.Value;

            if (access.HasErrors) { return; }

            var context = new ConversionContext(doc, null);

            var r = converter.Convert(e, context);

            foreach (var m in context.Logger.Entries)
            {
                // Only Warning and Error keep their own level, and every other severity becomes a
                // Remark.
                GH_RuntimeMessageLevel l = m.Severity switch
                {
                    Logging.LogSeverity.Warning => GH_RuntimeMessageLevel.Warning,
                    Logging.LogSeverity.Error => GH_RuntimeMessageLevel.Error,
                    _ => GH_RuntimeMessageLevel.Remark,
                };

                AddRuntimeMessage(l, m.Message);
            }

            // When the conversion returns null, Result is left unset, but any logs explaining why
            // are still shown and output.
            if (r is not null)
            {
                access.SetOutput("Result", converterGoo.ToGoo(r));
            }

            // The log list is set on every run that gets past the error check, whether or not a
            // result was produced.
            access.SetOutputList("Log", context.Logger.Entries.Select(d => new GH_LogEntry(d)));
        }
    }
}
