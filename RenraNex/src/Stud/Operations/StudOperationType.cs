/*
 * Describes a stud operation as a named set of punches. Scaling goes to each punch. The length and
 * the origin box are taken from the combined bounding box of the punch shapes in the XY plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Stud.Operations
{
    [Serializable]
    [JsonConverter(typeof(InterfaceJsonConverter<StudOperationType>))]
    public class StudOperationType : IStudOperationType, IScalable
    {
        public string Name { get; set; }
        public string FabricationName { get; set; }
        
        public virtual List<StudOperationPunch> Punches { get; } = new List<StudOperationPunch>();


        public StudOperationType()
        {
        }

        public virtual void Scale(double factor)
        {
            foreach (var p in Punches)
                p.Scale(factor);
        }

        /// <summary>
        /// Length is measured along Y, as the Y size of the punches' combined bounding box.
        /// </summary>
        public double GetLength()
        {
            return Box.CreateBoundingBox(Punches.Select(p => p.Shape), Plane.XY).Y.Size;
        }
        
        public Box GetBoundingBoxAtOrigin()
        {
            return Box.CreateBoundingBox(Punches.Select(p => p.Shape), Plane.XY);
        }
    }
}
