/*
 * Grip set that shows one grip per connection point of a mesh structure. Each dragged grip's new
 * position is written back into the structure data as a parameter along its edge. The enabler
 * constructs the set and calls CreateGrips before handing it to Rhino. After that, redraws and
 * geometry updates both call UpdateGrips, which copies moved grips into the data; the mesh itself
 * is not changed.
 */
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;

namespace RenraNexRhino.MeshStructure
{
    class MeshStructureConnectionGrips : CustomObjectGrips
    {
        /// <summary>
        /// Sized from the connection count at construction, so connections added afterwards get no
        /// grip in this set.
        /// </summary>
        private readonly MeshStructureConnectionGrip[] ConnectionPtGrips;

        public MeshStructureObject MeshStructureObject { get; set; }
        public MeshStructureData MeshStructureData { get; set; }

        public MeshStructureConnectionGrips(MeshStructureObject meshStructureObject)
        {
            MeshStructureObject = meshStructureObject;
            MeshStructureData = meshStructureObject.MeshStructureData;
            ConnectionPtGrips = new MeshStructureConnectionGrip[MeshStructureData.ConnectionCount];
        }

        internal bool CreateGrips()
        {
            // Returns false when there is nothing to show or grips already exist, which stops the
            // enabler from enabling this set.
            if (MeshStructureData.ConnectionCount < 1) return false;
            if (GripCount > 0) return false;

            var gripIndex = 0;
            // Grips are numbered in edge order, then connection order. For example, edge 0 holding
            // [0.6] and edge 1 holding [0.6, 0.3] give grips 0, 1 and 2 for the pairs (0,0), (1,0)
            // and (1,1).
            for (var i = 0; i < MeshStructureData.ConnectionPoints.Count(); i++)
            {
                var edgeConnections = MeshStructureData.ConnectionPoints[i];
                if (edgeConnections.Count == 0) continue;

                var edgeLine = MeshStructureData.Edges.EdgeLine(i);
                for (var cIndex = 0; cIndex < edgeConnections.Count; cIndex++)
                {
                    ConnectionPtGrips[gripIndex] = new MeshStructureConnectionGrip(MeshStructureData, i, cIndex)
                    {
                        OriginalLocation = edgeLine.PointAt(edgeConnections[cIndex])
                    };
                    gripIndex++;
                    AddGrip(ConnectionPtGrips[gripIndex - 1]);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns null because the grips change only connection data and not the owner's geometry.
        /// </summary>
        protected override GeometryBase NewGeometry()
        {
            UpdateGrips();
            return null;
        }

        private void UpdateGrips()
        {
            if (NewLocation)
            {
                for (var i = 0; i < GripCount; i++)
                {
                    var grip = (Grip(i) as MeshStructureConnectionGrip);
                    if (grip.Moved)
                    {
                        var edgeLine = grip.MeshStructureData.Edges.EdgeLine(grip.Edge);
                        // The grip is projected onto the edge's line, so a grip dragged off the
                        // edge still maps to a point on it. Dragging past an end gives a parameter
                        // below 0 or above 1.
                        var t = edgeLine.ClosestParameter(grip.CurrentLocation);
                        grip.MeshStructureData.ConnectionPoints[grip.Edge][grip.ConnectionPt] = t;

                        grip.CommitChanges();
                    }
                }
            }
            // Cleared so the same move is not written again on the next call.
            NewLocation = false;
        }

        protected override void OnDraw(GripsDrawEventArgs args)
        {
            UpdateGrips();
            base.OnDraw(args);
        }
    }
}
