/*
 * Common base for region pipeline strategies: it gives each new strategy a fresh id and color,
 * stores its length units, and lets subclasses register a member type with the active project.
 */
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Recipes;
using RenraNex.Regions.Pipeline;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.Core.Visualization;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies
{
    /// <summary>
    /// A <see cref="RegionStrategy"/> applies some set of transformations to a <see cref="Region"/>
    /// pipeline within the context of some given <see cref="STUDIO.Core.Geometry.Subdivision.PSub"/>.
    /// </summary>
    public abstract class RegionStrategy : RenraNexObject, IRegionStrategy
    {
        public abstract void Execute(IRegionBuilder rb);

        [JsonConverter(typeof(JsonStringEnumConverter))]
        public LengthUnits LengthUnits { get; set; }

        protected RegionStrategy()
        {
            Id = Guid.NewGuid();
            Color = ColorGenerator.GlobalGenerator.Next();
        }

        /// <summary>
        /// An empty id is ignored, and a type already in the active project is left alone;
        /// otherwise it is loaded from the type library and added, and a failed or null load
        /// throws.
        /// </summary>
        protected static void AddMemberTypeToActiveProject(Guid memberTypeId)
        {
            if (memberTypeId == Guid.Empty)
                return;

            var proj = RenraNexProject.ActiveProject;
            if (!proj.MemberTypes.Contains(memberTypeId))
            {
                if (!TypeLibrary.Instance.MemberTypes.TryGet(memberTypeId, out IMemberType mt) || mt == null)
                    throw new Exception("Could not load member type contained in recipe");

                proj.AddAsset(mt);
            }
        }
    }
}
