/*
 * Wraps an interval and a strictness flag into an Area face condition. Both inputs are read for
 * each item, and a missing value on either ends the iteration with no output. Otherwise the Rhino
 * interval is converted to the STUDIO domain type and handed to Area together with the flag.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Utility.Parameters;
using STUDIO.GH.Params;
using STUDIO.GH.Components;
using STUDIO.Core.Conditions.PSub.Faces;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Conditions.Faces
{
    public class Area_Component : STUDIOLicensedComponent
    {
        public Area_Component() : base("(Face) Area", "Area", 
            "Condition that checks the area of a face", "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.octonary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domain", "D", "Acceptable length domain", GH_ParamAccess.item);
            // Defaults to true, so an unwired Strict input still yields a value and does not block
            // the output.
            pManager.AddBooleanParameter("Strict", "S", "Strict domain inclusion", GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Interval.Unset is only a placeholder. Domain has no registered default, so if it is
            // not supplied, GetData fails and nothing is output.
            var dom = Interval.Unset;
            var strict = true;

            if (!DA.GetData(0, ref dom)) return;
            if (!DA.GetData(1, ref strict)) return;
            var condition = new Area(dom.ToStudioDomain(), strict);
            DA.SetData(0, new GH_Condition(condition));
        }
        protected override System.Drawing.Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("8B8DAD58-B531-4F34-8FDD-8F3599ACAD7A");
    }
}
