/*
 * Creates a named region from a 2D boundary, optional openings, a plane and a recipe. Any member
 * types and connection types the region needs are registered with the active project. The region
 * is generated and added to the project's structures. Undo removes the region and keeps it, so a
 * later Execute adds the same object back instead of building it again.
 */
using RenraNex.Commands;
using RenraNex.Connections;
using RenraNex.Members;
using STUDIO.Core.Geometry;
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
    [JsonDerivedType(typeof(CreateRegion), "RenraNex.Commands.Regions.CreateRegion")]
    public class CreateRegion : ICommand
    {
        /// <summary>
        /// These values are the command's serialized inputs.
        /// </summary>
        public string RegionName { get; set; }
        public Polygon Boundary { get; set; }
        public IEnumerable<Polygon> Openings { get; set; }
        public Plane Plane { get; set; }
        public Recipe Recipe { get; set; }
        public IEnumerable<IMemberType> MemberTypes { get; set; }
        public IEnumerable<ConnectionType> ConnectionTypes { get; set; }

        /// <summary>
        /// The serializer uses this constructor. It fills the geometry through the five-argument
        /// constructor and then sets the type lists.
        /// </summary>
        [JsonConstructor]
        public CreateRegion(string regionName, Polygon boundary, IEnumerable<Polygon> openings, Plane plane, Recipe recipe, IEnumerable<IMemberType> memberTypes, IEnumerable<ConnectionType> connectionTypes)
            : this(regionName, boundary, openings, plane, recipe)
        {
            MemberTypes = memberTypes;
            ConnectionTypes = connectionTypes;
        }

        /// <summary>
        /// MemberTypes and ConnectionTypes stay null here, so Execute attaches no type ids.
        /// </summary>
        public CreateRegion(string regionName, Polygon boundary, IEnumerable<Polygon> openings, Plane plane, Recipe recipe)
        {
            RegionName = regionName;
            Boundary = boundary;
            Openings = openings;
            Plane = plane;
            Recipe = recipe;
        }

        /// <summary>
        /// 3D polylines are flattened by Region.Convert3dTo2d, which returns the 2D boundary, the
        /// 2D openings and the plane they lie in.
        /// </summary>
        public CreateRegion(string regionName, Polyline boundary, IEnumerable<Polyline> openings, Recipe recipe)
        {
            RenraNex.Regions.Region.Convert3dTo2d(boundary, openings, out var boundaryPolygon, out var openingPolygos, out var plane);
            RegionName = regionName;
            Boundary = boundaryPolygon;
            Openings = openingPolygos;
            Plane = plane;
            Recipe = recipe;
        }

        /// <summary>
        /// This constructor repeats the 3D conversion and also stores both type lists.
        /// </summary>
        public CreateRegion(string regionName, Polyline boundary, IEnumerable<Polyline> openings, Recipe recipe, IEnumerable<IMemberType> memberTypes, IEnumerable<ConnectionType> connectionTypes)
        {
            RenraNex.Regions.Region.Convert3dTo2d(boundary, openings, out var boundaryPolygon, out var openingPolygos, out var plane);
            RegionName = regionName;
            Boundary = boundaryPolygon;
            Openings = openingPolygos;
            Plane = plane;
            Recipe = recipe;
            MemberTypes = memberTypes;
            ConnectionTypes = connectionTypes;
        }

        /// <summary>
        /// Execute records the id, and Undo looks the region up by it.
        /// </summary>
        private Guid _createdRegionId;
        /// <summary>
        /// This stays null until Undo has removed a region. After that it holds the region for
        /// redo.
        /// </summary>
        private RenraNex.Regions.Region _createdRegion;

        public bool Execute()
        {
            // This is the redo path. The cached region goes back in unchanged and is not generated
            // again, so its id stays the same.
            if (_createdRegion != null)
            {
                RenraNexProject.ActiveProject.Structures.Add(_createdRegion);
                return true;
            }
            var region = new RenraNex.Regions.Region(Recipe, Boundary, Openings, Plane)
            {
                Name = RegionName
            };

            // A null or empty list skips this block, and the region keeps whatever member type ids
            // it was built with.
            if (MemberTypes != null && MemberTypes.Count() > 0)
            {
                foreach (var memberType in MemberTypes)
                {
                    // Only types the project lacks are added as assets. All listed ids are still
                    // attached. For example, with two listed types, one already in the project,
                    // one AddAsset call runs and both ids are stored.
                    if (!RenraNexProject.ActiveProject.MemberTypes.Contains(memberType))
                    {
                        RenraNexProject.ActiveProject.AddAsset(memberType);
                    }
                }
                region.MemberTypeIds = MemberTypes.Select(m => m.Id).ToList();
            }

            // Connection types follow the same rule as member types.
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

            // The region is generated before it is added, so the project never holds an
            // ungenerated region from this command.
            region.Generate();
            _createdRegionId = region.Id;
            RenraNexProject.ActiveProject.Structures.Add(region);
            return true;
        }

        public bool Undo()
        {
            // Undo returns false if no structure with the recorded id exists, for example when
            // Execute has not run.
            if (RenraNexProject.ActiveProject.Structures.TryGet(_createdRegionId, out var structure))
            {
                _createdRegion = structure as RenraNex.Regions.Region;
                // Assets added by Execute stay in the project after Undo.
                RenraNexProject.ActiveProject.Structures.Remove(_createdRegionId);
                return true;
            }
            return false;
        }

    }
}
