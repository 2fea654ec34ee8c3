/*
 * Grasshopper component that fills an interval with copies of prototype intervals by running an A*
 * search over one-dimensional spaces. The wall domain and the prototypes are wrapped as Space1d,
 * with each prototype tagged "Add". The search is scored by MaximizeCoverage, its moves come from
 * PlaceNextItemAction, and the nodes of the solution that carry "Add" are returned as intervals.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using RenraNex.Sandbox.GH.WallSplit.Model.Rules;
using STUDIO.Core.Algorithms.Search;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.IAttributables;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.Sandbox.GH.WallSplit.Components
{
    using Rhino = global::Rhino;
    public class DomainSplit_Component : STUDIOLicensedComponent
    {
        public DomainSplit_Component()
          : base("Domain Split", "DSplit",
              "Domain Split",
              "RenraNex.Sandbox", "Domain")
        {
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domain", "D", "Domain to split", GH_ParamAccess.item);
            pManager.AddIntervalParameter("Prototypes", "P", "Protoype domains", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntervalParameter("Instance Domains", "I", "Placed Domains", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Rhino.Geometry.Interval domain = Rhino.Geometry.Interval.Unset;
            List<Rhino.Geometry.Interval> prototypes = new List<Rhino.Geometry.Interval>();

            // Missing inputs end the solve early and leave the output empty.
            if (!DA.GetData(0, ref domain)) return;
            if (!DA.GetDataList(1, prototypes)) return;

            var wall = new Space1d(domain.ToStudioDomain());

            var protoSpaces = prototypes
                .Select(p => new Space1d(p.ToStudioDomain()))
                .ToList();

            foreach (var space in protoSpaces)
            {
                // This tag is how placed items are picked out of the solution afterwards; the wall
                // node lacks it, so it is not output.
                space.Attributes.Add("Add", "true");
            }

            // No space in this component is given a "KeepOut" key, so the action starts with
            // nothing blocked.
            var blockedCondition = new HasAttributeKey("KeepOut");
            var placableCondition = new HasAttributeKey("Add");

            var problem = new DomainSplitProblem(wall, protoSpaces, new MaximizeCoverage(), new PlaceNextItemAction(protoSpaces, blockedCondition));
            var solver = new AStarSolver<ISpace1d>(10000);
            var solution = solver.Solve(problem);

            // Selects every node of the solution tree that carries "Add", not just the root's
            // direct children.
            var spaces = solution
                .Where(placableCondition);

            DA.SetDataList(0, spaces.Select(i => i.Domain.ToRhinoInterval()));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("61783A18-C82A-4A75-ACCF-9948A3438E81");
    }
}
