/*
 * User data attached to a mesh that stores a framing layout. For each topology edge it keeps a
 * list of connection positions, given as parameters from 0 at the edge start to 1 at its end, and
 * for each face it keeps the edges around it. Axis lines are derived on demand: a line starts at
 * each connection, runs across the face at right angles to the edge and stops at another such
 * line. Commands add connections and grips move them. The mesh, the connections and two extra
 * values are saved with the document.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Rhino;
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;

namespace RenraNexRhino.MeshStructure
{
    [Guid("49a84ec1-d6e0-47e8-8723-8d0afa150680")]
    public class MeshStructureData : UserData
    {
        public int IntegerData { get; set; }
        public string StringData { get; set; }
        public Mesh Mesh { get; private set; }
        /// <summary>
        /// Counted afresh on each read by summing every edge's list.
        /// </summary>
        public int ConnectionCount
        {
            get
            {
                var count = 0;
                foreach(var edgeConnections in ConnectionPoints) { count += edgeConnections.Count; }
                return count;
            }
        }

        public MeshTopologyEdgeList Edges=>Mesh.TopologyEdges;
        /// <summary>
        /// Indexed by topology edge; each list holds parameters along that edge's line.
        /// </summary>
        public List<double> [] ConnectionPoints { get; private set; }
        /// <summary>
        /// Indexed by face; an edge shared by two faces appears in both faces' lists.
        /// </summary>
        public List<int>[] FaceEdges { get; private set; }

        /// <summary>
        /// Leaves Mesh and both arrays null; Read fills them when the data is loaded from a file.
        /// </summary>
        public MeshStructureData() {}

        public MeshStructureData(Mesh mesh)
        {
            Mesh = mesh;
            var edges = mesh.TopologyEdges;

            FaceEdges = new List<int>[mesh.Faces.Count];
            for(var i=0;i<mesh.Faces.Count;i++)
            { FaceEdges[i] = new List<int>(); }

            ConnectionPoints = new List<double>[edges.Count];
            for (var i = 0; i < edges.Count; i++)
            {
                // Every edge starts with one connection placed 0.6 of the way from its start.
                ConnectionPoints[i] = new List<double> { 0.6 };

                var faceIndices = edges.GetConnectedFaces(i);
                foreach (var faceIndex in faceIndices) { FaceEdges[faceIndex].Add(i); }
            }
        }

        /// <summary>
        /// The cross product of the edge tangent and the face normal is perpendicular to both, so
        /// for a planar face the line lies in the face and meets the edge at right angles. The line
        /// has unit length, but only its start and direction matter, because intersections are
        /// found on its infinite extension.
        /// </summary>
        private Line GetMemberAxisLine(int face, int edge, double p)
        {
            var edgeLine = Mesh.TopologyEdges.EdgeLine(edge);
            var p0 = edgeLine.PointAt(p);
            var faceNormal = Mesh.FaceNormals[face];
            var direction = Vector3d.CrossProduct(edgeLine.UnitTangent, faceNormal);

            return new Line(p0, direction, 1.0);
        }

        private List<Line> GetFaceAxisLines(int face)
        {
            var rawAxis = new List<Line>();

            //For each connection grab the axis line
            foreach (var edge in FaceEdges[face])
            {
                foreach (var p in ConnectionPoints[edge])
                {
                    var axis = GetMemberAxisLine(face, edge, p);
                    rawAxis.Add(axis);
                }
            }

            //Intersect each line with the others and sort the points by distance
            var finalAxisLines = new List<Line>();
            // For example, take a unit square face whose edges run (0,0)-(1,0), (1,0)-(1,1),
            // (1,1)-(0,1) and (0,1)-(0,0), each with a connection at 0.6. This gives lines through
            // (0.6,0), (1,0.6), (0.4,1) and (0,0.4). The line from (0.6,0) meets the two
            // horizontal lines at distances 0.4 and 0.6.
            for (var i = 0; i < rawAxis.Count; i++)
            {
                var startPt = rawAxis[i].PointAt(0);
                var intersections = new List<Point3d>();

                for (var j = 0; j < rawAxis.Count; j++)
                {
                    if (i == j) continue;
                    double at, bt;
                    // Intersection.LineLine treats both as infinite lines and returns false for
                    // parallel ones, so in the example the other vertical line is skipped.
                    if (Intersection.LineLine(rawAxis[i], rawAxis[j], out at, out bt))
                    {
                        var p = rawAxis[i].PointAt(at);
                        intersections.Add(p);

                    }
                }

                // Points are sorted by distance rather than by line parameter, so a line whose
                // direction points out of the face still finds the points inside it.
                intersections.Sort((a, b) => a.DistanceTo(startPt).CompareTo(b.DistanceTo(startPt)));
                // The second-nearest point becomes the end, so in the example the line from
                // (0.6,0) ends at (0.6,0.6).
                var intersectPt = intersections[1];
                finalAxisLines.Add(new Line(startPt, intersectPt));
            }

            return finalAxisLines;
        }

        /// <summary>
        /// Joins every face's lines in face order. Nothing is cached, so each call reflects the
        /// current connections.
        /// </summary>
        public List<Line> GetAxisLines()
        {
            var axisLines = new List<Line>();

            //Get face edges
            for (var i = 0; i < Mesh.Faces.Count; i++)
            { axisLines.AddRange(GetFaceAxisLines(i)); }

            return axisLines;
        }

        /// <summary>
        /// Appends to the end of that edge's list. The new connection yields an axis line on each
        /// face that borders the edge.
        /// </summary>
        public void AddConnectionToEdge(int edgeIndex, double p)
        {
            ConnectionPoints[edgeIndex].Add(p);
        }

        public override string Description => $"Stud Members {"TODO"}";
        public override string ToString() => $"Stud Members {"TODO"}";
        protected override void OnDuplicate(UserData source) { }

        protected override void OnTransform(Transform transform)
        {
            base.OnTransform(transform);
        }

        /// <summary>
        /// Always asks Rhino to save this data with the document.
        /// </summary>
        public override bool ShouldWrite => true;

        protected override bool Read(BinaryArchiveReader archive)
        {
            // The mesh and each edge's connection points are read back; face edges are rebuilt
            // from the mesh.
            var dictionary = archive.ReadDictionary();
            // The two extra values are read only when both keys are present.
            if (dictionary.ContainsKey("IntegerData") && dictionary.ContainsKey("StringData"))
            {
                IntegerData = (int)dictionary["IntegerData"];
                StringData = dictionary["StringData"] as string;
            }
            if (dictionary.ContainsKey("Mesh"))
            {
                // The constructor gives arrays sized to the stored mesh. Each edge's default list
                // is then replaced by the list saved under "ConnectionPoints" plus that edge's
                // index.
                var data = new MeshStructureData((Mesh)dictionary["Mesh"]);
                Mesh = data.Mesh;
                FaceEdges = data.FaceEdges;
                ConnectionPoints = data.ConnectionPoints.Select((_, i) => ((IEnumerable<double>)dictionary["ConnectionPoints" + i]).ToList()).ToArray();
            }
            return true;
        }

        protected override bool Write(BinaryArchiveWriter archive)
        {
            var dictionary = new ArchivableDictionary(1, "MyCustomData");
            dictionary.Set("IntegerData", IntegerData);
            dictionary.Set("StringData", StringData);
            // A copy without this data is written, as the mesh's own user data would write it again.
            if (Mesh != null)
            {
                var mesh = Mesh.DuplicateMesh();
                mesh.UserData.Remove(mesh.UserData.Find(typeof(MeshStructureData)));
                dictionary.Set("Mesh", mesh);
                // Keys are numbered by edge index, matching the keys Read looks up.
                for (var i = 0; i < ConnectionPoints.Length; i++) dictionary.Set("ConnectionPoints" + i, ConnectionPoints[i]);
            }
            archive.WriteDictionary(dictionary);
            return true;
        }
    }
}
