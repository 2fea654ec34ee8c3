/*
 * Rhino command that adds a connection point on one edge of a mesh structure. The user picks a
 * mesh edge, then a point constrained to that edge. The point's parameter along the edge is
 * appended to that edge's connection list in the structure data.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;

namespace RenraNexRhino.MeshStructure.Commands
{
    public class AddConnectionToEdgeCommand : Command
    {
        public AddConnectionToEdgeCommand()
        {
            _instance = this;
        }

        private static AddConnectionToEdgeCommand _instance;
        public static AddConnectionToEdgeCommand Instance => _instance;
        public override string EnglishName => "AddConnectionToEdge";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var go = new GetObject();
            go.SetCommandPrompt("Select edge to add connection");
            go.GeometryFilter = ObjectType.MeshEdge;
            // Sub-object selection lets a single edge of the mesh be picked, and its component
            // index gives the topology edge used below.
            go.SubObjectSelect = true;
            go.DeselectAllBeforePostSelect = true;

            GetResult get_rc = go.Get();

            if (go.CommandResult() != Result.Success)
                return go.CommandResult();
            if (get_rc != GetResult.Object)
                return Result.Failure;

            // Only edges that belong to a mesh structure object are accepted; an edge of an
            // ordinary mesh makes the command fail.
            var structure = go.Object(0).Object() as MeshStructureObject;
            if (structure == null)
                return Result.Failure;

            var edgeIndex = go.Object(0).GeometryComponentIndex.Index;
            var meshEdge = structure.MeshGeometry.TopologyEdges.EdgeLine(edgeIndex);

            var gp = new GetPoint();
            gp.SetCommandPrompt("Point along edge to add connection");
            gp.Constrain(new LineCurve(meshEdge), false);
            gp.Get();

            if (gp.CommandResult() != Result.Success) return gp.CommandResult();

            // The parameter is 0 at the edge's start and 1 at its end, so a point at the edge's
            // midpoint gives 0.5. It is stored as is, which matches how MeshStructureData reads
            // connection positions.
            var t = meshEdge.ClosestParameter(gp.Point());

            structure.MeshStructureData.AddConnectionToEdge(edgeIndex, t);

            // The redraw runs the structure's draw, which recomputes the axis lines and so shows
            // the new connection.
            doc.Views.Redraw();
            return Result.Success;
        }
    }
}
