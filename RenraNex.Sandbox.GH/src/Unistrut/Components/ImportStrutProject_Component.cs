/*
 * A Grasshopper component that reads a strut project spec as JSON, builds structures from it using
 * a strut importer backed by a Unistrut library, and outputs each structure wrapped for
 * Grasshopper. It is the counterpart of the component that creates the spec JSON from STP data.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Sandbox.GH.Unistrut.Model;
using RenraNex.Sandbox.GH.Unistrut.Model.Spec;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using System.Linq;
using System.Text.Json;

namespace RenraNex.Sandbox.GH.Unistrut.Components
{
    public class ImportStrutProject_Component : STUDIOLicensedComponent
    {
        #region Constructors

        public ImportStrutProject_Component() : base
            (
                "Import Strut Project",
                "StrutProj",
                "Import a strut project spec from JSON",
                "RenraNex.Sandbox",
                "Strut"
            )
        { }

        #endregion

        #region Protected Methods

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Strut Spec", "S", "The generated strut project spec in JSON format", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "The imported structures", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string structuerStr = string.Empty;

            // Ends the solve without output when no text is supplied.
            if (!DA.GetData(0, ref structuerStr)) { return; }

            // Malformed JSON makes the deserializer throw, which fails the solve.
            var spec = JsonSerializer.Deserialize<StrutProjectSpec>(structuerStr);

            var importer = new StrutProjectImporter(new UnistrutLibrary());

            var structures = importer.Import(spec);

            // Each structure is wrapped as a Grasshopper goo, which the Structure_Param output
            // expects.
            DA.SetDataList(0, structures.Select(s => new GH_Structure(s)));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Must stay unchanged so that saved definitions still find this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("BC0C9DDB-0927-4958-B8A0-23E39E9037ED");

        #endregion
    }
}
