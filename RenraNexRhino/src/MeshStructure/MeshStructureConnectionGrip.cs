/*
 * A Rhino custom grip that holds a reference to mesh structure data plus an edge index and a
 * connection point index, all set in the constructor. Its description names it a connection point,
 * singular or plural.
 */
using Rhino.DocObjects.Custom;

namespace RenraNexRhino.MeshStructure
{
    internal class MeshStructureConnectionGrip : CustomGripObject
    {
        public MeshStructureData MeshStructureData { get; set; }

        public int Edge { get; set; }

        public int ConnectionPt { get; set; }

        public MeshStructureConnectionGrip(MeshStructureData meshData, int edge, int cPt)
        {
            this.MeshStructureData = meshData;
            Edge = edge;
            ConnectionPt = cPt;
        }

        public override string ShortDescription(bool plural)
        {
            return plural ? "connection points" : "connection point";
        }
    }
}
