/*
 * Base for named, coloured project objects with an Id and attributes. Subclasses supply Scale,
 * Color is written to JSON through ColorJsonConverter, and ToString gives the runtime type name, a
 * colon and Name.
 */
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Serialization;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Machines;
using RenraNex.Members;
using System;
using System.Drawing;
using System.Text.Json.Serialization;

namespace RenraNex.Projects
{
    public abstract class RenraNexObject : IRenraNexObject
    {
        public abstract void Scale(double factor);
        public virtual string Name { get; set; }

        [JsonConverter(typeof(ColorJsonConverter))]
        public Color Color { get; set; }
        public Guid Id { get; set; }
        public override string ToString()
        {
            return GetType().Name + ": " + Name;
        }

        public AttributeCollection Attributes { get; set; } = new AttributeCollection();
    }
}
