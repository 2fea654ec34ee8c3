/*
 * Base classes for components that build a converter from their inputs and can also apply it.
 * SolveDerived calls CreateConverter and may wrap the result with ApplyCondition when a condition
 * is supplied. If an element is given, it converts that element and reports the logs. It always
 * outputs the converter so other components can reuse it. The base parameters are addressed
 * through fixed keys, and subclasses add their own parameters through the two Register hooks. The
 * generic subclass narrows this to typed converters, turns conditions on, and casts untyped
 * results back to T.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Resources;
using RenraNex.Revit.GH.Components.Base;
using RenraNex.Revit.GH.Params;
using RenraNex.Revit.Interop.FromRevit;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Extensions;
using STUDIO.GH.Params;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenraNex.Revit.GH.Components.FromRevit
{
    public abstract class ConverterComponent : RevitDocumentComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// SolveDerived reads and writes the base parameters through these keys rather than through
        /// their display names.
        /// </summary>
        protected string ElementKey => "Base_Element";

        protected string ConverterKey => "Base_Converter";

        protected string ConditionKey => "Base_Condition";

        protected string ResultKey => "Base_Result";

        protected ConverterComponent(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }

        /// <summary>
        /// When true, a hidden Condition input is registered and a supplied condition is passed to
        /// ApplyCondition. The base ApplyCondition throws, so any subclass that returns true must
        /// also override it.
        /// </summary>
        protected virtual bool SupportsConditions => false;

        protected virtual void RegisterConverterInputParams(ParamRegistry registry) { }
        protected virtual void RegisterConverterOutputParams(ParamRegistry registry) { }

        /// <summary>
        /// Returning null makes SolveDerived stop immediately, so no outputs are set at all, not
        /// even the Converter.
        /// </summary>
        protected abstract IConverter CreateConverter(ParamAccess access, Autodesk.Revit.DB.Document doc);

        /// <summary>
        /// Inputs are registered in the order Element, then the subclass inputs, then Condition, so
        /// subclass parameters sit between the two base inputs.
        /// </summary>
        protected override sealed void RegisterDerivedInputParams(ParamRegistry registry)
        {
            registry.AddElement("Element", "E", "Element").Optional().Removable().WithKey(ElementKey);

            RegisterConverterInputParams(registry);

            if (SupportsConditions)
            {
                registry.AddCondition<Autodesk.Revit.DB.Element>("Condition", "C", "Condition for converter").Optional().Hidden().WithKey(ConditionKey);
            }
        }

        /// <summary>
        /// Used for the Result output and also handed to GH_Converter, so results from the output
        /// converter are wrapped the same way.
        /// </summary>
        protected abstract IGH_Goo CreateResultGoo(object result);

        /// <summary>
        /// Outputs are ordered Converter, then subclass outputs, then Result.
        /// </summary>
        protected override sealed void RegisterOutputSpecs(ParamRegistry registry)
        {
            registry.Add<Converter_Param>("Converter", "C", "Converter").Removable().WithKey(ConverterKey);
            RegisterConverterOutputParams(registry);

            registry.AddGeneric("Result", "R", "Result of conversion").Removable().WithKey(ResultKey);
        }

        protected override void SolveDerived(ParamAccess access, Autodesk.Revit.DB.Document doc)
        {
            var converter = CreateConverter(access, doc);

            if (converter is null) { return; }

            if (SupportsConditions)
            {
                // The condition is applied before any conversion, so both the Result and the
                // output Converter use the wrapped converter.
                var condition = access.Condition<Autodesk.Revit.DB.Element>(ConditionKey).OrNull();
                if (condition is not null)
                {
                    converter = ApplyCondition(converter, condition);
                }
            }

            // Element is optional. With no element the component only outputs the converter, and
            // no conversion or logging happens.
            var element = access.Element(ElementKey).OrNull();

            var context = new ConversionContext(doc, null);

            if (element is not null)
            {
                var result = converter.Convert(element, context);

                AddLogs(context.Logger.Entries);

                if (result is not null)
                {
                    access.SetOutput(ResultKey, CreateResultGoo(result));
                }
            }

            // The converter is output whether or not an element was converted.
            access.SetOutput(ConverterKey, new GH_Converter(converter, CreateResultGoo));
        }

        /// <summary>
        /// Warning and Error severities map to the matching Grasshopper levels, and every other
        /// severity is shown as a Remark.
        /// </summary>
        private void AddLogs(IEnumerable<Logging.LogEntry> entries)
        {
            foreach (var m in entries)
            {
                GH_RuntimeMessageLevel l = m.Severity switch
                {
                    Logging.LogSeverity.Warning => GH_RuntimeMessageLevel.Warning,
                    Logging.LogSeverity.Error => GH_RuntimeMessageLevel.Error,
                    _ => GH_RuntimeMessageLevel.Remark,
                };

                AddRuntimeMessage(l, m.Message);
            }
        }

        /// <summary>
        /// Reached only when SupportsConditions is true and a condition is connected.
        /// </summary>
        protected virtual IConverter ApplyCondition(IConverter converter, ICondition<Autodesk.Revit.DB.Element> condition)
        {
            throw new InvalidOperationException($"{GetType().Name} does not support converter conditions.");
        }
    }

    /// <summary>
    /// Fixes the result type to T and enables the Condition input by default.
    /// </summary>
    public abstract class ConverterComponent<T> : ConverterComponent
    {
        protected ConverterComponent(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }

        /// <summary>
        /// Sealed so that every converter SolveDerived receives comes from CreateTypedConverter.
        /// This is what keeps the IConverter&lt;T&gt; cast in ApplyCondition valid.
        /// </summary>
        protected sealed override IConverter CreateConverter(ParamAccess access, Autodesk.Revit.DB.Document doc)
        {
            return CreateTypedConverter(access, doc);
        }

        protected abstract IConverter<T> CreateTypedConverter(ParamAccess access, Autodesk.Revit.DB.Document doc);

        protected override bool SupportsConditions => true;

        /// <summary>
        /// Only called with non-null results. The cast throws if the converter returns something
        /// other than a T.
        /// </summary>
        protected override sealed IGH_Goo CreateResultGoo(object result) => CreateTypedResultGoo((T)result);

        protected abstract IGH_Goo CreateTypedResultGoo(T result);

        protected override IConverter ApplyCondition(IConverter converter, ICondition<Autodesk.Revit.DB.Element> condition)
        {
            // Wraps the typed converter so the condition is checked as part of each conversion.
            return new ConditionalConverter<T>((IConverter<T>)converter, condition);
        }
    }
}
