/*
 * Reads one Revit element and outputs its framing setups as three parallel lists: a Brep surface,
 * a Rhino plane and a depth for each setup. SolveInstance wraps an ExtractElementStructure action
 * in a TransactionSession and obtains the setups through Peek. It then converts each setup into
 * one entry of each output list. Any exception raised while extracting or converting is caught and
 * shown as a runtime error on the component instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.Revit.ElementUtilities.StructureExtraction;
using STUDIO.Revit.Transactions;
using RenraNex.GH.Core.Resources;
using RenraNex.Revit.GH.Params;

namespace RenraNex.Revit.GH.Components
{
    public class GetFramingDataFromElement : GH_Component
    {
        public GetFramingDataFromElement() : base(
            "Get Framing Data From Element",
            "ElementFrame",
            "Get element framing data",
            "RenraNex.Revit", "Elements")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Element_Param(), "Element", "E",
                "Wall, floor, or ceiling element to get framing data for", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Surface", "S", "Framing surface", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Plane", "P", "Framing plane", GH_ParamAccess.list);
            pManager.AddNumberParameter("Framing Depth", "D", "Framing depth", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var elementGoo = new GH_Element();
            // Nothing is output when input 0 supplies no element.
            if (!DA.GetData(0, ref elementGoo)) { return; }

            try
            {
                var doc = elementGoo.Value.Document;
                // An element without a document cannot be extracted, so this is reported as an
                // error and no lists are set.
                if (doc == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                        "No active Revit document (are you running inside Revit?)");
                    return;
                }

                using (var session = new TransactionSession(doc, "Get Framing Data"))
                {
                    var action = new ExtractElementStructure(elementGoo.Value);
                    // The setups are obtained inside the using block, so the session is still open
                    // while they are converted and disposed after the outputs are set.
                    var setups = session.Peek(action);

                    var surfaces = new List<Brep>();
                    var planes = new List<Plane>();
                    var depths = new List<double>();

                    // Each setup adds exactly one item to each list, so index i of surfaces,
                    // planes and depths always describes the same setup.
                    foreach (var s in setups)
                    {
                        var plane = s.Plane.ToRhinoPlane();
                        // Only the first face of the setup's Psub becomes a Brep, laid out on the
                        // setup's plane. If there are no faces, First throws, and the catch below
                        // turns that into an error message.
                        var surface = s.Psub.Faces.First().ToBrep(plane);
                        // The setup's LayerWidth is what is output as the framing depth.
                        var depth = s.LayerWidth;

                        surfaces.Add(surface);
                        planes.Add(plane);
                        depths.Add(depth);
                    }

                    DA.SetDataList(0, surfaces);
                    DA.SetDataList(1, planes);
                    DA.SetDataList(2, depths);
                }
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
            }
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("EDF29FF4-5D92-4BEF-947E-EABF81C20AE0");
    }
}
