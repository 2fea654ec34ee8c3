/*
 * Splits a region into child regions around its openings. For each non-void face it finds the
 * cavities, picks for each one the first setup whose condition accepts it, and merges the setup
 * results. The collected rays are inserted into the extents in one AddRays operation. Faces
 * reached from a recipe-mapped half-edge get that recipe, and every other non-void face gets a
 * copy of ChildrenRecipe. After each child runs its recipe, independent faces are voided, the
 * extents are replaced and members are added.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList.Operations;
using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Helpers;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.DivideStrategies.Openings
{
    [Serializable]
    [JsonDerivedType(typeof(OpeningsStrategy), "RenraNex.Regions.DivideStrategies.Openings.OpeningsStrategy")]
    public class OpeningsStrategy : RegionStrategy
    {
        [JsonConverter(typeof(AssetConverter<Recipe>))]
        public Asset<Recipe> ChildrenRecipe { get; set; }
        public List<OpeningSetup> OpeningSetups { get; set; }

        public OpeningsStrategy(Asset<Recipe> childrenRecipe, List<OpeningSetup> openingSetups)
        {
            ChildrenRecipe = childrenRecipe;
            OpeningSetups = openingSetups;
        }

        public override void Execute(Region region)
        {
            OpeningSetupResult result = new OpeningSetupResult();
            foreach (var item in region.Extents.Faces.Where(f => !f.IsVoid))
            {
                foreach (var cavityOpening in GetOpenings(region, item.Id))
                {
                    PSubCavity cavity = cavityOpening.Key;
                    OpeningSetup setup = cavityOpening.Value;
                    if (setup is null) continue;

                    result.Append(setup.Evaluate(cavity, region));
                }
            }

            // Rays from all cavities are added in one pass, so half-edge ids in the result refer
            // to the old extents and must be translated through ChangeMap.
            AddRays operation = new AddRays(region.Extents, result.Rays);
            Dcel<Point2d, Line2d> dcel = operation.Execute();

            var faceHeaders = dcel.Faces.Where(f => !f.IsVoid);
            List<Region> children = new List<Region>();

            HashSet<Guid> headerFaces = new HashSet<Guid>();
            HashSet<Guid> headerVoidFaces = new HashSet<Guid>();

            foreach (var item in result.IncidentHalfEdgeToFaceRecipeMap)
            {
                bool isIndependent = result.IncidentHalfEdgeToIndependentFace.Contains(item.Key);

                // The rays may split an original half-edge into several pieces, and each piece's
                // incident face becomes a child.
                foreach (var faceId in operation.ChangeMap.GetForward(item.Key))
                {
                    IFace<Point2d, Line2d> header = dcel.HalfEdges[faceId].IncidentFace;
                    PSub pSub = header.ToPSub();

                    Region child = new Region(new Asset<Recipe>(item.Value, AssetSource.Local), pSub, region.Plane) { IsIndependent = isIndependent };
                    children.Add(child);
                    headerFaces.Add(header.Id);
                    if (isIndependent) headerVoidFaces.Add(header.Id);
                }
            }

            // faceHeaders is evaluated lazily here, after headerFaces is filled, so it yields only
            // faces that no setup recipe has claimed.
            foreach (var item in faceHeaders.Where(f => !headerFaces.Contains(f.Id)))
            {
                PSub pSub = item.ToPSub();
                Region child = new Region(ChildrenRecipe.Duplicate(), pSub, region.Plane);
                children.Add(child);
            }

            // Children are created from their faces and run before the independent faces are
            // voided in the new subdivision below.
            foreach (Region child in children)
            {
                child.ParentRegion = region;
                child.ExecuteRecipe();
            }
            region.ChildrenRegions.AddRange(children);
            foreach (Guid faceId in headerVoidFaces)
            {
                // Each independent face becomes a void face of the new subdivision, which then
                // replaces the region's extents.
                new VoidFace<Point2d, Line2d>(dcel, faceId, new FaceBuilder2d()).Execute();
            }
            region.Extents = new PSub(dcel);
            region.Members.AddRange(result.MembersToAdd);
        }

        Dictionary<PSubCavity, OpeningSetup> GetOpenings(Region region, Guid faceId)
        {
            Dictionary<PSubCavity, OpeningSetup> result = new Dictionary<PSubCavity, OpeningSetup>();
            // Cavities are ordered by the highest Y among their half-edge origins, lowest first. A
            // cavity with no matching setup maps to null, and Execute skips it.
            IEnumerable<PSubCavity> cavities = GetCavities.Execute(region.Extents, faceId).OrderBy(c => c.Max(e => e.Origin.Location.Y));
            foreach (var c in cavities)
            {
                OpeningSetup settup = OpeningSetups.FirstOrDefault(s => s.Condition.Check(c));
                result.Add(c, settup);
            }
            return result;
        }

        public override void Scale(double factor)
        {
            // Only a locally sourced children recipe is scaled, and a null Value is skipped; every
            // opening setup is scaled.
            if (ChildrenRecipe.AssetSource == AssetSource.Local) ChildrenRecipe.Value?.Scale(factor);
            OpeningSetups.ForEach(s => s.Scale(factor));
        }
    }
}
