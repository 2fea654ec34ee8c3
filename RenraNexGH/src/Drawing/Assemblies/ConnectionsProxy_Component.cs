/*
 * Lifts a connection drawing generator into an assembly drawing generator by wrapping it in
 * ConnectionsProxy. The inherited style and condition decorator inputs follow its single input.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Drawings;
using RenraNex.Drawings.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNexGH.Base;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Drawing.Assemblies
{
    public class ConnectionsProxy_Component
        : AssemblyDrawingGeneratorComponentBase
    {
        /// <summary>
        /// There is one own input, so the inherited Style and Condition inputs occupy indices 1 and
        /// 2.
        /// </summary>
        protected override int BaseInputCount => 1;

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("6BD7152F-223C-48AC-90BE-AFF86FEADE98");


        public ConnectionsProxy_Component()
            : base("[Assembly] Connections Proxy", "ConProx", "Draws the connections of an assembly", "RenraNex.Drawings", "Assemblies")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new DrawingGenerator_Param<Connection>(), "Connection Drawing Generator", "G", "Connection drawing generator", GH_ParamAccess.item);
        }

        protected override IDrawingGenerator<IAssembly> CreateBase(IGH_DataAccess DA)
        {
            GH_DrawingGenerator<Connection> param = new GH_DrawingGenerator<Connection>();
            // With no connection generator supplied, the method returns null instead of building a
            // proxy.
            if (!DA.GetData(0, ref param))
            {
                return null;
            }

            return new ConnectionsProxy(param.Value);
        }
    }
}
