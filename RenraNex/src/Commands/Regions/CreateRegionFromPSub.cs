/*
 * Creates a named region whose extents come from a PSub instead of a boundary polygon. It uses the
 * same flow as boundary-based region creation. Missing member and connection types are registered,
 * their ids are attached, the region is generated and then added. Undo removes the region and
 * caches it, so a later Execute re-adds that same instance.
 */
using RenraNex.Commands;
using RenraNex.Connections;
using RenraNex.Members;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Projects;
using RenraNex.Regions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Commands.Regions
{
    [Serializable]
    [JsonDerivedType(typeof(CreateRegionFromPSub), "RenraNex.Commands.Regions.CreateRegionFromPSub")]
    public class CreateRegionFromPSub : ICommand
    {
        /// <summary>
        /// These values are the command's serialized inputs.
        /// </summary>
        public string RegionName { get; set; }
        public PSub Extents { get; set; }
        public Plane Plane { get; set; }
        public Recipe Recipe { get; set; }
        public IEnumerable<IMemberType> MemberTypes { get; set; }
        public IEnumerable<ConnectionType> ConnectionTypes { get; set; }

        /// <summary>
        /// The serializer uses this constructor. It sets the extents, plane and recipe through the
        /// shorter constructor, then sets the type lists.
        /// </summary>
        [JsonConstructor]
        public CreateRegionFromPSub(string regionName, PSub extents, Plane plane, Recipe recipe, IEnumerable<IMemberType> memberTypes, IEnumerable<ConnectionType> connectionTypes)
            : this(regionName, extents, plane, recipe)
        {
            MemberTypes = memberTypes;
            ConnectionTypes = connectionTypes;
        }

        /// <summary>
        /// With this constructor both type lists stay null, so Execute skips the type registration.
        /// </summary>
        public CreateRegionFromPSub(string regionName, PSub extents, Plane plane, Recipe recipe)
        {
            RegionName = regionName;
            Extents = extents;
            Plane = plane;
            Recipe = recipe;
        }

        /// <summary>
        /// The id comes from Execute. The region instance comes from Undo and is used for redo.
        /// </summary>
        private Guid _createdRegionId;
        private RenraNex.Regions.Region _createdRegion;

        public bool Execute()
        {
            // This is the redo path: the cached region is added back without calling Generate
            // again.
            if (_createdRegion != null)
            {
                RenraNexProject.ActiveProject.Structures.Add(_createdRegion);
                return true;
            }
            var region = new RenraNex.Regions.Region(Recipe, Extents, Plane)
            {
                Name = RegionName
            };

            // Null or empty lists skip registration. Otherwise every listed id is attached, even
            // for types the project already had.
            if (MemberTypes != null && MemberTypes.Count() > 0)
            {
                foreach (var memberType in MemberTypes)
                {
                    if (!RenraNexProject.ActiveProject.MemberTypes.Contains(memberType))
                    {
                        RenraNexProject.ActiveProject.AddAsset(memberType);
                    }
                }
                region.MemberTypeIds = MemberTypes.Select(m => m.Id).ToList();
            }

            // Connection types are handled with the same rule as member types.
            if (ConnectionTypes != null && ConnectionTypes.Count() > 0)
            {
                foreach (var connectionType in ConnectionTypes)
                {
                    if (!RenraNexProject.ActiveProject.ConnectionTypes.Contains(connectionType))
                    {
                        RenraNexProject.ActiveProject.AddAsset(connectionType);
                    }
                }
                region.ConnectionTypeIds = ConnectionTypes.Select(c => c.Id).ToList();
            }

            // Generate runs before the region is added to the project.
            region.Generate();
            _createdRegionId = region.Id;
            RenraNexProject.ActiveProject.Structures.Add(region);
            return true;
        }

        public bool Undo()
        {
            // If no structure has the recorded id, Undo returns false and caches nothing.
            if (RenraNexProject.ActiveProject.Structures.TryGet(_createdRegionId, out var structure))
            {
                _createdRegion = structure as RenraNex.Regions.Region;
                RenraNexProject.ActiveProject.Structures.Remove(_createdRegionId);
                return true;
            }
            return false;
        }

    }
}
