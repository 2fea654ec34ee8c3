using RenraNex.Projects;
using RenraNex.Recipes;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Utility;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.Core.Visualization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions
{
    /// <summary>
    /// Defines a pipeline which will construct a <see cref="Region"/>
    /// from an extents polygon
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(Recipe), typeDiscriminator: "RenraNex.Regions.Recipe")]
    public class Recipe : RenraNexObject, IRegionStrategy
    {
        /// <summary> Gets or sets the units for this recipe. </summary>
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public LengthUnits LengthUnits
        {
            get => _lengthUnits;
            set
            {
                _lengthUnits = value;
                // Pushes the new units down to every child strategy so the whole recipe reports
                // one unit; a child added to Strategies afterwards keeps its own units until this
                // setter runs again.
                Strategies.ForEach(s => s.LengthUnits = value);
            }
        }
        private LengthUnits _lengthUnits;

        /// <summary>Gets or sets the pipeline strategies which construct this region.</summary>
        public List<IRegionStrategy> Strategies { get; set; } = new List<IRegionStrategy>();

        [JsonConstructor]
        public Recipe() { }

        /// <summary>
        /// Creates a recipe from the specified strategies
        /// </summary>
        public Recipe(IEnumerable<IRegionStrategy> strategies)
        {
            Strategies = strategies.ToList();
            Name = "Recipe";
            Id = Guid.NewGuid();
            Color = ColorGenerator.GlobalGenerator.Next();
        }

        /// <summary>
        /// Steps run in list order against the same builder, so a later step sees the members and
        /// operations left by earlier ones; reordering the list changes the result.
        /// </summary>
        public void Execute(IRegionBuilder rb)
        {
            foreach (var rcp in Strategies)
            {
                rcp.Execute(rb);
            }
        }

        /// <summary>
        /// Scaling is delegated to each step; the recipe itself holds no lengths of its own to
        /// rescale.
        /// </summary>
        public override void Scale(double factor)
        {
            foreach (var rcp in Strategies)
            {
                rcp.Scale(factor);
            }
        }

        public override string ToString()
        {
            return $"Recipe: {Name}";
        }
    }
}
