/*
 * A change that appends an attribute to an attributable object, built from a ready attribute or
 * from a key and value.
 */
using System;
using STUDIO.Core.Changes;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Projects.Changes
{
    /// <summary>
    /// Adds a <see cref="ObjectAttribute"/> to an <see cref="IAttributable"/>.
    /// </summary>
    public class AddAttribute : Change<IAttributable>
    {
        public ObjectAttribute Attribute { get; set; }

        public AddAttribute(ObjectAttribute attribute)
        {
            this.Attribute = attribute;
        }

        public AddAttribute(string key, string value)
        {
            this.Attribute = new ObjectAttribute(key, value);
        }

        public override void Apply(IAttributable value)
        {
            // No check for an existing key is made here; how a duplicate is treated depends on the
            // Attributes collection.
            value.Attributes.Add(Attribute);
        }
    }
}
