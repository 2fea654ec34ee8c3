/*
 * A Grasshopper component that turns imported STP geometry and its matching data strings into a
 * strut project spec serialized as JSON. Each geometry item is unwrapped from its Grasshopper type
 * into a RhinoCommon value, paired by position with a data string, and handed to FromSTP. The
 * resulting spec is then output as one JSON string.
 */
using Grasshopper.Kernel;
using RenraNex.Sandbox.GH.Unistrut.Model.Spec;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.Json;

namespace RenraNex.Sandbox.GH.Unistrut.Components
{
    using Rhino = global::Rhino;
    public class CreateStrutProject_Component : STUDIOLicensedComponent
    {
        #region Constructors

        /// <summary>
        /// Arguments are, in order, name, nickname, description, tab and panel.
        /// </summary>
        public CreateStrutProject_Component() : base
            (
                "Create Strut Spec",
                "StrutSpec",
                "Create a strut project spec from STP import",
                "RenraNex.Sandbox",
                "Strut"
            )
        { }

        #endregion

        #region Protected Methods

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "The geometry imported from STP file", GH_ParamAccess.list);
            pManager.AddTextParameter("Data", "D", "Associated data from STP file", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Strut Spec", "S", "The generated strut project spec in JSON format", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var geometry = new List<object>();
            var dataList = new List<string>();
            // Stops without output if either list cannot be read.
            if (!DA.GetDataList(0, geometry)) { return; }
            if (!DA.GetDataList(1, dataList)) { return; }

            var geometries = new List<object>();

            foreach (object geo in geometry)
            {
                // Lines are converted to LineCurve so that FromSTP treats them as curves. Any
                // other wrapper type aborts the whole solve with an exception.
                object geom = geo switch
                {
                    Grasshopper.Kernel.Types.GH_Point pt => pt.Value,
                    Grasshopper.Kernel.Types.GH_Curve crv => crv.Value,
                    Grasshopper.Kernel.Types.GH_Line ln => new Rhino.Geometry.LineCurve(ln.Value, 0, 1),
                    Grasshopper.Kernel.Types.GH_Plane p => p.Value,
                    _ => throw new Exception($"Unsupported geometry type: {geo.GetType().Name}")
                };
                geometries.Add(geom);
            }

            // Zip pairs items by index and stops at the shorter list, so any extra geometry or
            // data items are silently dropped.
            var stpData = geometries.Zip(dataList, (g, s) => new { Geometry = g, Data = s }).ToList();

            var spec = new FromSTP().Import(stpData.Select(x => (x.Geometry, x.Data)).ToList());

            var str = JsonSerializer.Serialize(spec);

            DA.SetData(0, str);
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper uses this id to find the component in saved definitions, so changing it
        /// breaks existing files.
        /// </summary>
        public override Guid ComponentGuid => new Guid("A103DE82-8803-43E2-A595-8A3006D40A16");

        #endregion
    }
}
