/*
 * Blocks Grasshopper outputs when the shared authentication manager reports no signed-in user.
 * Component subclasses supply their parameters, solve logic, icon and GUID; after every solve the
 * base checks sign-in and, if it fails, shows an error and clears each entry of Params. The value
 * list runs the same check only once, in its constructor, clearing its sources.
 */
using Grasshopper.Kernel;
using STUDIO.Auth.Cognito;
using System;

namespace STUDIO.GH.Core.Components
{
    public abstract class STUDIOLicensedComponent : GH_Component
    {
        protected abstract override void RegisterInputParams(GH_Component.GH_InputParamManager pManager);

        protected abstract override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager);

        protected abstract override void SolveInstance(IGH_DataAccess DA);

        protected abstract override System.Drawing.Bitmap Icon { get; }

        public abstract override Guid ComponentGuid { get; }

        public STUDIOLicensedComponent(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        { }

        protected override void AfterSolveInstance()
        {
            // The base post-solve step runs first, so the clearing below acts on data that
            // SolveInstance has already produced.
            base.AfterSolveInstance();

            if (!STUDIOAuthenticationManager.Instance.IsAuthenticated())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "STUD-IO user not authenticated. Please sign in using the RenraNex side panel in Rhino.");
                // Clearing each parameter throws away that solve's results, so downstream
                // components get no data while the user is signed out.
                foreach (var item in Params)
                {
                    item.ClearData();
                }
            }
        }
    }

    public abstract class STUDIOLicensedValueList : Grasshopper.Kernel.Special.GH_ValueList
    {
        public STUDIOLicensedValueList()
        {
            // This runs only at construction, so signing in or out later does not repeat the check
            // for an existing list.
            if (!STUDIOAuthenticationManager.Instance.IsAuthenticated())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "STUD-IO user not authenticated. Please sign in using the RenraNex side panel in Rhino.");
                foreach (var ouput in Sources)
                {
                    ouput.ClearData();
                }
            }
        }
    }
}
