/*
 * Wraps an ObjectAttribute key-value pair as Grasshopper goo so it can travel along component
 * wires. Validity only means that a value is present.
 */
using System;

using Grasshopper.Kernel.Types;

using STUDIO.Core.DataStructures.Attributes;

namespace STUDIO.GH.Params
{
    public class GH_Attribute: GH_Goo<ObjectAttribute>
    {
        #region Properties

        public override bool IsValid => Value != null;
        public override string TypeName => "Attribute";
        public override string TypeDescription => "Key-Value Pair";

        #endregion

        #region Constructors

        public GH_Attribute() : base() { }
        public GH_Attribute(ObjectAttribute attribute) : base(attribute) { }

        #endregion

        #region Methods

        public override IGH_Goo Duplicate()
        {
            // Calls Duplicate on the wrapped attribute rather than reusing the reference. Because
            // this reads Value, it expects an attribute to be set.
            return new GH_Attribute(Value.Duplicate());
        }

        public override string ToString()
        {
            // Falls back to the type name when no attribute is wrapped.
            return Value?.ToString() ?? "Attribute";
        }

        #endregion
    }
}
