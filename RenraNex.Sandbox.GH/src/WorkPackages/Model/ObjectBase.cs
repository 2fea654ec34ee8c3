/*
 * Base for model objects, giving each a name, a fresh random Guid, a generated display colour and
 * an empty attribute collection on construction.
 */
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Projects;
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization;
using System.Drawing;
using STUDIO.Core.Visualization;

namespace RenraNex.Sandbox.GH.WorkPackages.Model
{
    public class ObjectBase : IRenraNexObject
    {
        public string Name { get; set; }

        public Guid Id { get; set; }

        /// <summary>
        /// Color needs a custom converter for JSON serialization.
        /// </summary>
        [JsonConverter(typeof(ColorJsonConverter))]
        public Color  Color { get; set; }

        public AttributeCollection Attributes { get; set; }

        public ObjectBase(string name)
        {
            Name = name;
            // Each construction advances the shared global colour generator.
            Color = ColorGenerator.GlobalGenerator.Next();
            Id = Guid.NewGuid();
            Attributes = new AttributeCollection();
        }

        /// <summary>
        /// The base object has nothing to scale, so this does nothing unless a subclass overrides
        /// it.
        /// </summary>
        public virtual void Scale(double factor) { }
    }
}
