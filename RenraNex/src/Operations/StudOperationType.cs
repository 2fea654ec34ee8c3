/*
 * Holds a named operation type as a fabrication name and a list of punches. The punch classes
 * below fill Punches in their constructors and extend Scale.
 */
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Operations
{
    [Serializable]
    [JsonConverter(typeof(InterfaceJsonConverter<StudOperationType>))]
    public class StudOperationType : IStudOperationType, IScalable
    {
        public string Name { get; set; }
        public string FabricationName { get; set; }
        public List<StudOperationPunch> Punches { get; set; } = new List<StudOperationPunch>();

        public StudOperationType() { }

        public virtual void Scale(double factor)
        {
            foreach (var punch in this.Punches)
            {
                punch.Scale(factor);
            }
        }

        public double GetLength()
        {
            // The length is the Y extent of the bounding box of every punch shape, taken in the XY
            // plane; a single circle of radius 5 gives 10.
            return Box.CreateBoundingBox(Punches.Select(p => p.Shape), Plane.XY).Y.Size;
        }
    }
}
