/*
 * Emits a single name-based comparer for RenraNex objects, wrapped as GH_Comparer<IRenraNexObject>
 * on output 0.
 */
using RenraNex.GH.Core.Params;
using STUDIO.GH.Types;
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using RenraNex.Projects;
using RenraNex.GH.Core.Components;
using RenraNex.GH.Core.Resources;
using RenraNex.Comparers.RenraNexObjects;
using STUDIO.GH.Components;


namespace RenraNex.GH.Comparers.RenraNexObjects
{
    /// <summary>
    /// Source component with no inputs. It always outputs a Name comparer for RenraNex objects.
    /// </summary>
    public class Name_Component : STUDIOLicensedComponent
    {
        public Name_Component() : base("(RenraNex Object) Name", "Name", "Compare RenraNex objects by name", "RenraNex", "Comparers")
        {
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("2509E66A-9C18-4376-B826-4BA22B42C943");

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// With no inputs registered, the solution runs SolveInstance a single time, so exactly one
        /// comparer is produced.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Comparer_Param<IRenraNexObject>(), "Comparer", "C", "Comparer", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // A fresh Name comparer is created on every solve; no instance is cached between
            // solutions.
            DA.SetData(0, new GH_Comparer<IRenraNexObject>(new Name()));
        }
    }
}
