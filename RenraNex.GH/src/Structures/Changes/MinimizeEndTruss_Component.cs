/*
 * Exposes a structure change that reorders members using OrderByAdjacencyRules, which the
 * component describes as minimizing end trusses. It declares no inputs of its own. Each solve
 * returns a new change instance with no configuration.
 */
using Grasshopper.Kernel;

using RenraNex.Changes.Structures;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.Projects;
using RenraNex.Stud.Functions.AdjacencyOrdering;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Params;

using RenraNex.GH.Core.Resources;
using RenraNex.Structures;

using System;
using System.Drawing;


namespace RenraNex.GH.Structures.Changes
{
    public class MinimizeEndTruss_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;


        public override GH_Exposure Exposure => GH_Exposure.hidden;


        public override Guid ComponentGuid => new Guid("937f08f6-4074-44ba-a833-bd0cc6a5e0ec");


        public MinimizeEndTruss_Component()
          : base("Minimize End Truss", "MinEndTruss",
              "Minimize the end trusses in a structure by reordering members",
              "RenraNex", "05_Structures")
        {
        }

        /// <summary>
        /// Left empty because OrderByAdjacencyRules is built without arguments, so there is nothing
        /// for GetChange to read.
        /// </summary>
        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            // No access errors are checked here since nothing is read from access. A new instance
            // is created on each call.
            return new OrderByAdjacencyRules();
        }
    }
}
