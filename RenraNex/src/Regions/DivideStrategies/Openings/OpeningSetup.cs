/*
 * Defines the base type for opening setups and the result they produce. The strategy uses each
 * setup's condition to pick a setup for a cavity. Evaluate then returns rays to cut the
 * subdivision with, recipes keyed by half-edge id, ids to treat as independent, and members to
 * add. Append merges the results from several cavities into one.
 */
using System.Text.Json.Serialization;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
using STUDIO.Core.Geometry.Subdivision.Helpers;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.Core.Serialization;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Serialization;
using System;
using System.Collections.Generic;

namespace RenraNex.Regions.DivideStrategies.Openings
{
    [JsonConverter(typeof(InterfaceJsonConverter<OpeningSetup>))]
    public abstract class OpeningSetup : IScalable
    {
        public ICondition<HalfEdgeList<Point2d, Line2d>> Condition { get; set; }

        public OpeningSetup(ICondition<HalfEdgeList<Point2d, Line2d>> condition)
        {
            // A null condition is replaced by a TrueCondition, so Condition is never null when it
            // is checked or scaled.
            Condition = condition ?? new TrueCondition<HalfEdgeList<Point2d, Line2d>>();
        }

        internal abstract OpeningSetupResult Evaluate(PSubCavity pSubCavity, Region region);

        public virtual void Scale(double factor)
        {
            Condition.Scale(factor);
        }
    }

    internal class OpeningSetupResult
    {
        public List<Tuple<Ray2d, IRayLineStrategy>> Rays { get; } = new List<Tuple<Ray2d, IRayLineStrategy>>();
        public Dictionary<Guid, Recipe> IncidentHalfEdgeToFaceRecipeMap { get; } = new Dictionary<Guid, Recipe>();
        public HashSet<Guid> IncidentHalfEdgeToIndependentFace { get; } = new HashSet<Guid>();
        public List<Member> MembersToAdd { get; } = new List<Member>();

        public OpeningSetupResult() { }

        /// <summary>
        /// Stores the passed list and dictionary themselves rather than new ones, so later Append
        /// calls also change the caller's collections.
        /// </summary>
        public OpeningSetupResult(List<Tuple<Ray2d, IRayLineStrategy>> rays, Dictionary<Guid, Recipe> incidentHalfEdgeToFaceRecipeMap)
        {
            Rays = rays;
            IncidentHalfEdgeToFaceRecipeMap = incidentHalfEdgeToFaceRecipeMap;
        }

        public void Append(OpeningSetupResult result)
        {
            MembersToAdd.AddRange(result.MembersToAdd);
            Rays.AddRange(result.Rays);
            foreach (var item in result.IncidentHalfEdgeToIndependentFace) IncidentHalfEdgeToIndependentFace.Add(item);
            // On a duplicate half-edge id the recipe already present is kept, so the first merged
            // result wins.
            foreach (var item in result.IncidentHalfEdgeToFaceRecipeMap)
            {
                if (!IncidentHalfEdgeToFaceRecipeMap.ContainsKey(item.Key)) IncidentHalfEdgeToFaceRecipeMap.Add(item.Key, item.Value);
            }
        }
    }
}
