/*
 * Base types that gate plugin components and value lists on the sign-in state held by the
 * authentication manager singleton. Components still solve. Afterwards, an unauthenticated session
 * gets an error message and the data of every param is cleared, so no results flow downstream.
 */
using Grasshopper.Kernel;
using System;
using STUDIO.Auth.Cognito;

namespace STUDIO.GH.Components
{
    public abstract class STUDIOLicensedComponent : GH_Component
    {
        /// <summary>
        /// Re-declared abstract so that each licensed component must supply its params, solver,
        /// icon and GUID.
        /// </summary>
        protected abstract override void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract override void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract override void SolveInstance(IGH_DataAccess DA);
        protected abstract override System.Drawing.Bitmap Icon { get; }
        public abstract override Guid ComponentGuid { get; }

        public STUDIOLicensedComponent(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }

        protected override void AfterSolveInstance()
        {
            base.AfterSolveInstance();

            if (!STUDIOAuthenticationManager.Instance.IsAuthenticated())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "STUD-IO user not authenticated. Please sign in.");
                foreach (var param in Params)
                {
                    param.ClearData();
                }
            }
        }   
    }
    public abstract class STUDIOLicensedValueList : Grasshopper.Kernel.Special.GH_ValueList
    {
        public STUDIOLicensedValueList()
        {
            // This check runs once, when the value list is constructed, and not on each solve.
            if (!STUDIOAuthenticationManager.Instance.IsAuthenticated())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "STUD-IO user not authenticated. Please sign in.");
                foreach (var param in Sources)
                {
                    param.ClearData();
                }
            }
        }
    }
}
