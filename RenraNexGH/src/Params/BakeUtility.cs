/*
 * Adds assembly and member geometry to a Rhino document. When no attributes are passed in, it
 * finds or creates a layer tree under the structures layer, colours the layers and builds
 * attributes that point at them. When attributes are passed in, they are used for every object
 * added. Each member adds its breps and member curves, and in BakeAssembly also a text label. The
 * out guid ends up holding the id of the last object added, or Guid.Empty when nothing was added.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNexRhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Projects;
using STUDIO.RhinoCommon.Styles;

namespace RenraNexGH.Params
{
    internal static class BakeUtility
    {
        /// <summary>
        /// Returns false only for a null assembly. An assembly with no members still returns true,
        /// with obj_guid left as Guid.Empty.
        /// </summary>
        internal static bool BakeAssembly(IAssembly assembly, RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {
            obj_guid = Guid.Empty;

            if (assembly is null)
                    return false;

            // When the caller passes attributes, all three variables refer to that one object. As
            // a result, each member's name is written onto the caller's attributes.
            ObjectAttributes insulationAtt = att;
            ObjectAttributes operationAtt = att;
            ObjectAttributes labelAtt = att;

            if (att is null)
            {
                string structureName = "S";
                string assemblyName = "A";
                Color assemblyColor = assembly.Color;

                Color operationColor = Color.Red;
                Color labelColor = Color.Black;

                // A structure names its own top layer. Any other assembly is filed under a layer
                // named after its parent.
                if(assembly is Structure)
                {
                    structureName = assembly.Name;
                    assemblyName = assembly.Name;
                }
                else
                {
                    // Non-structure assemblies are assumed to have a RenraNexObject parent; the
                    // cast throws otherwise.
                    structureName = ((RenraNexObject)assembly.Parent).Name;
                    assemblyName = assembly.Name;
                }

                Layer structureLayer = STUDIO_Layers.GetLayer(structureName, STUDIO_Layers.StructuresLayer);
                // Example: a structure named Roof puts Members, Operations and Labels directly
                // under the Roof layer. A frame F1 whose parent is Roof puts them under Roof, then
                // F1.
                Layer assemblyLayer = structureLayer;
                if (!(assembly is Structure))
                    assemblyLayer = STUDIO_Layers.GetLayer(assemblyName, structureLayer);

                Layer membersLayer = STUDIO_Layers.GetLayer("Members", assemblyLayer);
                membersLayer.Color = assemblyColor;
                membersLayer.PlotColor = assemblyColor;

                Layer operationLayer = STUDIO_Layers.GetLayer("Operations", assemblyLayer);
                operationLayer.Color = operationColor;
                operationLayer.PlotColor = operationColor;

                Layer labelLayer = STUDIO_Layers.GetLayer("Labels", assemblyLayer);
                labelLayer.Color = labelColor;
                labelLayer.PlotColor = labelColor;

                // New attributes start from the document defaults; only colour, plot colour and
                // layer are changed, and the layer is the Members layer.
                att = doc.CreateDefaultAttributes();
                att.ObjectColor = assemblyColor;
                att.PlotColor = assemblyColor;
                att.LayerIndex = membersLayer.Index;


                operationAtt = doc.CreateDefaultAttributes();
                operationAtt.ObjectColor = operationColor;
                operationAtt.PlotColor = operationColor;
                operationAtt.LayerIndex = operationLayer.Index;

                // The label attributes get only a layer index; no colour or name is set on them.
                labelAtt = doc.CreateDefaultAttributes();
                labelAtt.LayerIndex = labelLayer.Index;
            }



            // The member's name is set on the reused attributes before its objects are added, so
            // each brep and curve carries its own member's name.
            foreach (Member member in assembly.GetMembers())
            {
                att.Name = member.Name;
                operationAtt.Name = member.Name;


                List<Brep> breps = member.GetBrep();
                foreach (Brep brep in breps)
                {
                    // obj_guid is overwritten on every add, so only the last id survives.
                    obj_guid = doc.Objects.AddBrep(brep, att);
                }

                List<Curve> memberCurves = member.GetMemberCurves();
                foreach (Curve curve in memberCurves)
                {
                    obj_guid = doc.Objects.AddCurve(curve, operationAtt);
                }

                TextEntity label = member.GetMemberLabel();

                obj_guid = doc.Objects.AddText(member.GetMemberLabel(), labelAtt);
            }


            return true;
        }


        /// <summary>
        /// Follows the same pattern as BakeAssembly, but with no assembly level and no labels.
        /// Members and Operations sit directly under the structure layer. Returns false only for a
        /// null member.
        /// </summary>
        internal static bool BakeMember(Member member, RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {
            obj_guid = Guid.Empty;

            if (member is null)
                return false;

            ObjectAttributes operationAtt = att;

            // Caller-supplied attributes are used for both breps and curves, and no name is set on
            // them.
            if (att is null)
            {
                string structureName = "S";
                Color memberColor = Color.Black;
                Color operationColor = Color.Red;

                if (!(member.Structure is null))
                    structureName = member.Structure.Name;

                // A member without a structure, or with an empty structure name, is filed under a
                // layer named "S".
                if (structureName == string.Empty)
                    structureName = "S";


                Layer structureLayer = STUDIO_Layers.GetLayer(structureName, STUDIO_Layers.StructuresLayer);
                Layer membersLayer = STUDIO_Layers.GetLayer("Members", structureLayer);
                Layer operationLayer = STUDIO_Layers.GetLayer("Operations", structureLayer);

                att = doc.CreateDefaultAttributes();
                // Member geometry baked with default attributes is always black, whatever colour
                // the assembly has.
                att.ObjectColor = memberColor;
                att.PlotColor = memberColor;
                att.Name = member.Name;
                att.LayerIndex = membersLayer.Index;


                operationAtt = doc.CreateDefaultAttributes();
                operationAtt.ObjectColor = operationColor;
                operationAtt.PlotColor = operationColor;
                operationAtt.Name = member.Name;
                operationAtt.LayerIndex = operationLayer.Index;

            }



            List<Brep> breps = member.GetBrep();
            foreach (Brep brep in breps)
            {
                obj_guid = doc.Objects.AddBrep(brep, att);
            }

            List<Curve> memberCurves = member.GetMemberCurves();
            foreach (Curve curve in memberCurves)
            {
                obj_guid = doc.Objects.AddCurve(curve, operationAtt);
            }

            return true;
        }

    }
}
