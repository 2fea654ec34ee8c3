/*
 * Custom mesh object that owns a mesh structure and draws its member axis lines in red over the
 * mesh. The structure data lives in the mesh geometry's user data, so it travels with the geometry
 * when that is saved and read.
 */
using Rhino.DocObjects.Custom;
using Rhino.Display;
using Rhino.Geometry;

namespace RenraNexRhino.MeshStructure
{
    public class MeshStructureObject : CustomMeshObject
    {
        public MeshStructureData MeshStructureData 
        { 
            get
            {
                var data = MeshGeometry.UserData.Find(typeof(MeshStructureData)) as MeshStructureData;
                if(data != null) return data;
                return null;
            }
        }

        //Required for deserialization
        public MeshStructureObject() { }

        public MeshStructureObject(Mesh mesh):base(mesh) 
        {
            // Normals are rebuilt and unified before the data is built, because axis directions
            // come from the face normals.
            mesh.RebuildNormals();
            mesh.UnifyNormals();
            var data = new MeshStructureData(mesh);
            MeshGeometry.UserData.Add(data);
        }

        protected override void OnDraw(DrawEventArgs e)
        {
            var topologyEdges = this.MeshGeometry.TopologyEdges;

            // Axis lines are recomputed on every redraw, so moved or added connections show at
            // once.
            var axisLines = MeshStructureData.GetAxisLines();

            foreach(var line in axisLines)
            {
                var crv = new LineCurve(line);
                e.Display.DrawCurve(crv, System.Drawing.Color.Red);
            }

            base.OnDraw(e);
        }
    }
}
