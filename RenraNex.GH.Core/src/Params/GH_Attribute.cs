/*
 * Wraps an ObjectAttribute as Grasshopper goo so key-value attributes can flow through
 * Attribute_Param; the wrapper is valid only when it holds a value.
 */
using System;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.RhinoCommon.Extensions;
using Grasshopper.Kernel.Types;
using RH = Rhino;


namespace RenraNex.GH.Core.Params
{
    public class GH_Attribute : GH_Goo<ObjectAttribute>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "Attribute";
        public override string TypeDescription => "Key-Value Pair";

        public GH_Attribute() { }

        public GH_Attribute(ObjectAttribute attribute)
        {
            Value = attribute;
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_Attribute(Value.Duplicate());
        }

        public override string ToString()
        {
            // A null value prints as the type name "Attribute" rather than throwing.
            return Value?.ToString() ?? "Attribute";
        }
    }
}
