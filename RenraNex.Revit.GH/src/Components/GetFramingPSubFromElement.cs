/*
 * Runs the same element structure extraction as GetFramingDataFromElement. Instead of splitting
 * each setup into surface, plane and depth, it outputs the setup's Psub and its plane together as
 * one GH_PSub. Inputs and outputs are registered by name through ParamRegistry, and SolveInstance
 * looks them up with those same names, so "Element" and "PSub" must match the registrations. There
 * is no try/catch here, so exceptions from extraction propagate out of SolveInstance.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Grasshopper.Kernel;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.Revit.ElementUtilities.StructureExtraction;
using STUDIO.Revit.Transactions;
using RenraNex.GH.Core.Resources;
using RenraNex.Revit.GH.Components.Base;

namespace RenraNex.Revit.GH.Components
{
    public class GetFramingPSubFromElement : KeyedComponent
    {
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("ca8102a1-0d67-4402-bee8-3c42929baf21");

        public GetFramingPSubFromElement() : base("Get Framing PSub From Element", "ElPSub",
            "Get element framing psub", "RenraNex.Revit", "Elements")
        { }

        protected override void RegisterInputSpecs(ParamRegistry registry)
        {
            registry.AddElement("Element", "E", "Wall, floor, or ceiling element to get framing data for");
        }

        protected override void RegisterOutputSpecs(ParamRegistry registry)
        {
            registry.Add<PSub_Param>("PSub", "P", "PSub(s) at center of structure").AsList();
        }

        protected override void SolveInstance(ParamAccess access)
        {
            var element = access.Element("Element").Get();
            // Stops when reading the element recorded errors on the access object.
            if (access.HasErrors)
                return;

            var doc = element.Document;
            if (doc == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    "No active Revit document (are you running inside Revit?)");
                return;
            }

            using (var session = new TransactionSession(doc, "Get Framing Data"))
            {
                var action = new ExtractElementStructure(element);
                var setups = session.Peek(action);

                // The projection is passed to SetOutputList while the session from the using block
                // is still open.
                access.SetOutputList("PSub", setups.Select(s =>
                    new GH_PSub(s.Psub, s.Plane.ToRhinoPlane())));
            }
        }
    }
}
