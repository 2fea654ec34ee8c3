/*
 * Creates a connection drawing generator that outlines connections with a ConnectionRectangle. Its
 * only setting is an inflation amount read from one optional numeric input.
 */
using System;
using RenraNexGH.Properties;
using Rhino.Geometry;
using Grasshopper.Kernel;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Generators.Primitives;
using STUDIO.Core.Drawings;
using STUDIO.Core.Conditions;
using STUDIO.Conditions;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Drawings.Generators.Transformations;
using RenraNex.Drawings.Connections;
using RenraNex.Connections;
using STUDIO.RhinoCommon.Drawings;
using Microsoft.CodeAnalysis.CSharp;
using STUDIO.Core.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using System.Drawing;

namespace RenraNexGH.Drawing.Connections
{
    public class ConnectionRectangle_Component
        : ConnectionDrawingGeneratorComponentBase
    {
        /// <summary>
        /// Matches the single Inflation input registered below.
        /// </summary>
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("C389F88B-40ED-44AC-AE2A-23D3190FBE8D");

        
        public ConnectionRectangle_Component()
            : base("[Connection] Outline", "ConOut", "Draw an outline around connections", "RenraNex.Drawings", "Connections")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Inflation", "I", "Rectangle Inflation", GH_ParamAccess.item, 0);
            pManager[0].Optional = true;
        }

        protected override IDrawingGenerator<Connection> CreateBase(IGH_DataAccess DA)
        {
            // The local starts at 0, matching the registered default, so an empty input yields a
            // ConnectionRectangle with inflation 0. The value is passed on without a range check,
            // so a negative number reaches the generator unchanged.
            double inflation = 0;
            DA.GetData(0, ref inflation);
            return new ConnectionRectangle(inflation);
        }


    }
}
