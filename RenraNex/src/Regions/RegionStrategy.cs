/*
 * Base class for region strategies. Each instance gets a new Id and the next color from the global
 * generator when it is built. Subclasses implement Execute to change a region. Before creating
 * members, they call AddMemberTypeToActiveProject so that any member type they reference is in the
 * active project.
 */
using System;
using System.Text.Json.Serialization;
using RenraNex.Logging;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Recipes;
using RenraNex.Regions.ModificationStrategies;
using STUDIO.Auth;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.Core.Visualization;

namespace RenraNex.Regions
{
    public abstract class RegionStrategy : RenraNexObject, IRegionStrategy
    {
        protected RegionStrategy()
        {
            Id = Guid.NewGuid();
            Color = ColorGenerator.GlobalGenerator.Next();
        }

        /// <summary>
        /// Written to JSON as the enum name rather than its number.
        /// </summary>
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public LengthUnits LengthUnits { get; set; }

        /// <summary>
        /// Executes the modification strategy on a given region.
        /// </summary>
        public abstract void Execute(Region region);

        /// <summary>
        /// An id already in the project returns at once; otherwise the type is fetched from
        /// TypeLibrary and added. A type missing from the library is logged and thrown, so callers
        /// that register types first, as the fill strategies do, stop before changing the region.
        /// </summary>
        protected void AddMemberTypeToActiveProject(Guid id)
        {
            //when id is empty, the strategy doesn't add a member type - assume the nested strategies will handle this.
            if (id == Guid.Empty)
                return;

            var activeProject = RenraNexProject.ActiveProject;
            if (!activeProject.MemberTypes.Contains(id))
            {
                var type = TypeLibrary.Instance.MemberTypes.Get(id);
                if (type is null)
                {
                    Logging.Log.Error(RenraNexProject.ActiveProject, "71D59E34-283B-4518-9148-E5418AA1A6D0", "Could not load member type contained in recipe");
                    throw new Exception("Could not load member type contained in recipe");
                }

                activeProject.AddMemberType(type);
            }
        }
    }
}
