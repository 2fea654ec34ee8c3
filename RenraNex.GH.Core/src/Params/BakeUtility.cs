using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Rhino.Core.Visualization;
using RenraNex.Structures;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.RhinoCommon.Styles;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    public static class BakeUtility
    {
        /// <summary>
        /// Bakes every member of the assembly as bodies, centerlines and a label; obj_guid ends up
        /// holding only the last object added, or Guid.Empty if there are no members.
        /// </summary>
        public static bool BakeAssembly(IAssembly assembly, RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {
            obj_guid = Guid.Empty;

            if (assembly == null)
                return false;

            // When attributes are supplied, all three names share that one instance, so each
            // member's name overwrites the caller's attributes.
            ObjectAttributes att_Members = att;
            ObjectAttributes att_Operations = att;
            ObjectAttributes att_Labels = att;

            // Without attributes, builds a layer tree under the structures layer: structure, then
            // assembly unless the assembly is itself a structure, then Members, Operations and
            // Labels.
            if (att == null)
            {
                string structureName = "S";
                string assemblyName = "A";

                Color colorMembers = assembly.Color;
                Color colorOperations = Color.Red;
                Color colorLabels = Color.Black;

                if (assembly is Structure)
                {
                    structureName = assembly.Name;
                    assemblyName = assembly.Name;
                }
                else
                {
                    // A non-structure assembly needs a parent here; a null parent throws.
                    structureName = assembly.Parent.Name;
                    assemblyName = assembly.Name;
                }

                Layer parentLayerStructure = STUDIO_Layers.GetLayer(structureName, STUDIO_Layers.StructuresLayer, null);
                Layer parentLayerAssembly = parentLayerStructure;

                if (!(assembly is Structure))
                    parentLayerAssembly = STUDIO_Layers.GetLayer(assemblyName, parentLayerStructure, null);


                Layer layerMembers = STUDIO_Layers.GetLayer("Members", parentLayerAssembly, null);
                // Layer colours follow the assembly colour for members, red for operations and
                // black for labels, matching the object attributes below.
                layerMembers.Color = colorMembers;
                layerMembers.PlotColor = colorMembers;

                Layer layerOperations = STUDIO_Layers.GetLayer("Operations", parentLayerAssembly, null);
                layerOperations.Color = colorOperations;
                layerOperations.PlotColor = colorOperations;

                Layer layerLabels = STUDIO_Layers.GetLayer("Labels", parentLayerAssembly, null);
                layerLabels.Color = colorLabels;
                layerLabels.PlotColor = colorLabels;

                att_Members = doc.CreateDefaultAttributes();
                att_Members.ObjectColor = colorMembers;
                att_Members.PlotColor = colorMembers;
                att_Members.LayerIndex = layerMembers.Index;

                att_Operations = doc.CreateDefaultAttributes();
                att_Operations.ObjectColor = colorOperations;
                att_Operations.PlotColor = colorOperations;
                att_Operations.LayerIndex = layerOperations.Index;

                att_Labels = doc.CreateDefaultAttributes();
                att_Labels.LayerIndex = layerLabels.Index;
            }

            foreach (Member member in assembly.GetMembers())
            {
                // The names are reset for each member because the same attribute objects are
                // reused for every object added.
                att_Members.Name = member.Name;
                att_Operations.Name = member.Name;

                foreach (Brep body in RhinoMemberVisualizer.GetBreps(member, MemberMeshDetailLevel.High))
                    obj_guid = doc.Objects.AddBrep(body, att_Members);

                foreach (Curve centerline in RhinoMemberVisualizer.GetCurves(member))
                    obj_guid = doc.Objects.AddCurve(centerline, att_Operations);

                TextEntity label = RhinoMemberVisualizer.GetLabel(member);
                obj_guid = doc.Objects.AddText(label, att_Labels);
            }

            return true;
        }

        /// <summary>
        /// Like BakeAssembly but for one member: no labels, and layers sit directly under the
        /// structure layer.
        /// </summary>
        public static bool BakeMember(Member member, RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {

            obj_guid = Guid.Empty;

            if (member == null)
                return false;

            ObjectAttributes att_Member = att;
            ObjectAttributes att_Operations = att;

            if (att == null)
            {
                string structureName = "S";

                Color colorMemberBody = Color.Black;
                Color colorOperations = Color.Red;

                if (member.Structure != null)
                    structureName = member.Structure.Name;

                // An empty structure name falls back to "S", as a missing structure does.
                if (structureName == string.Empty)
                    structureName = "S";

                Layer parentLayer = STUDIO_Layers.GetLayer(structureName, STUDIO_Layers.StructuresLayer, null);

                Layer layerMemberBodies = STUDIO_Layers.GetLayer("Members", parentLayer, null);
                Layer layerOperations = STUDIO_Layers.GetLayer("Operations", parentLayer, null);

                att_Member = doc.CreateDefaultAttributes();
                att_Member.ObjectColor = colorMemberBody;
                att_Member.PlotColor = colorMemberBody;
                att_Member.Name = member.Name;
                att_Member.LayerIndex = layerMemberBodies.Index;

                att_Operations = doc.CreateDefaultAttributes();
                att_Operations.ObjectColor = colorOperations;
                att_Operations.PlotColor = colorOperations;
                att_Operations.Name = member.Name;
                att_Operations.LayerIndex = layerOperations.Index;
            }

            // obj_guid keeps only the last body or centerline added; it stays Guid.Empty if the
            // member yields no geometry.
            foreach (Brep body in RhinoMemberVisualizer.GetBreps(member, MemberMeshDetailLevel.High))
                obj_guid = doc.Objects.AddBrep(body, att_Member);

            foreach (Curve centerline in RhinoMemberVisualizer.GetCurves(member))
                obj_guid = doc.Objects.AddCurve(centerline, att_Operations);

            return true;
        }
    }
}
