/*
 * Builds region-creation commands from Rhino geometry. CreateRegionsFromSurfaces_Command converts
 * each selected surface into a PSub and a plane, while CreateRegion_Command takes one validated
 * closed planar polyline plus optional opening polylines. Both then run the same option loop for
 * name, recipe and member type, reading their lists from RenraNexProject.ActiveProject. A chosen
 * recipe and member type are kept in instance fields and preselected on the next run. The result
 * is returned as an ICommand rather than executed.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Security;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Rhino.Data;
using RenraNex.Commands;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.RhinoCommon.RhinoGeometryExtensions;
using RenraNex.Commands.Regions;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.Serialization;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.Rhino.Commands.Regions
{
    /// <summary>
    /// Create regions from Rhino surfaces
    /// </summary>
    public class CreateRegionsFromSurfaces_Command : RenraNexRhinoCommand
    {
        /// <summary>
        /// Recipe picked in the last completed run. It is reused only while it is still in the
        /// active project's Recipes.
        /// </summary>
        private Recipe _defaultRecipe;

        /// <summary>
        /// Member type picked in the last completed run. A null value stands for the "none" entry.
        /// </summary>
        private RenraNex.Members.IMemberType _defaultMemberType;

        public CreateRegionsFromSurfaces_Command() => Instance = this;

        public static CreateRegionsFromSurfaces_Command Instance { get; private set; }

        public override string EnglishName => "SFCreateRegionsFromSurfaces";

        protected override Result CreateCommand(
          RhinoDoc doc,
          RunMode mode,
          out ICommand command)
        {
            command = null;

            var go = new GetObject();
            go.SetCommandPrompt("Select planar surfaces as the region boundaries");
            go.GeometryFilter = ObjectType.Surface;
            go.SubObjectSelect = false;
            // At least one surface is required, and a maximum of 0 places no upper limit on the
            // count.
            go.GetMultiple(1, 0);

            if (go.CommandResult() != Result.Success)
                return go.CommandResult();

            // Select is lazy, so the Brep of each object is read as the foreach below enumerates
            // it.
            var brepBoundaries = go.Objects().Select(o => o.Brep());

            var polylineBoundaries = new List<Tuple<PSub, STUDIO.Core.Geometry.Plane>>();
            foreach (var brep in brepBoundaries)
            {
                PSub psub = default;
                STUDIO.Core.Geometry.Plane plane = default;
                // A surface that cannot be converted throws an exception, which aborts the whole
                // command without creating any region, even when other surfaces were valid.
                if (!brep.TryToPsub(ref psub, ref plane))
                    throw new Exception("Could not convert surface to valid region boundary");

                polylineBoundaries.Add(new Tuple<PSub, STUDIO.Core.Geometry.Plane>(psub, plane));
            }

            var recipes = RenraNexProject.ActiveProject.Recipes.ToList();
            // With no recipes in the project, this is null, and a null recipe is passed on to the
            // created regions unless the user picks one.
            var defaultRecipe = recipes.FirstOrDefault();
            var defaultIndex = 0;
            if (_defaultRecipe != null && recipes.IndexOf(_defaultRecipe) >= 0)
            {
                defaultRecipe = _defaultRecipe;
                // The remembered recipe from the previous run is preselected while it is still in
                // the project.
                defaultIndex = recipes.IndexOf(defaultRecipe);
            }

            // Default region name, used when the Name option is never chosen.
            string name = "R";

            var openings = new List<STUDIO.Core.Geometry.Polyline>();

            // add type
            var memberTypes = RenraNexProject.ActiveProject.MemberTypes.ToList();
            // A null entry at index 0 becomes the "none" choice, which shifts every real type by
            // one. For example, types [A, B] become [null, A, B], so list index 2 selects B, and
            // the default index 0 means no member type.
            memberTypes.Insert(0, null);
            var defaultMemberType = memberTypes.FirstOrDefault();
            var defaultTypeIndex = 0;
            if (_defaultMemberType != null && memberTypes.IndexOf(_defaultMemberType) >= 0)
            {
                defaultMemberType = _defaultMemberType;
                defaultTypeIndex = memberTypes.IndexOf(defaultMemberType);
            }


            using (var go2 = new GetOption())
            {
                go2.AcceptNothing(true);

                var nameIndex = go2.AddOption("Name");
                // The list labels keep the same order as recipes, so CurrentListOptionIndex
                // indexes straight back into recipes.
                var recipeIndex = go2.AddOptionList("Recipe", recipes.Select(r => RemoveSpecialCharacters(r.Name)), defaultIndex);

                var typeIndex = go2.AddOptionList("MemberType", memberTypes.Select(r => r is null ? "none" :RemoveSpecialCharacters(r.Name)), defaultTypeIndex);

                go2.SetCommandPrompt("Region options");
                while (true)
                {
                    var result = go2.Get();

                    // Escape or any other non-success result ends the command here, before the
                    // remembered defaults are updated.
                    if (go2.CommandResult() != Result.Success)
                        return go2.CommandResult();

                    //proceed
                    if (result == GetResult.Nothing)
                        break;

                    // Enter (Nothing) or any non-option result ends the loop and proceeds with the
                    // current choices.
                    if (result != GetResult.Option)
                        break;

                    var option = go2.Option();

                    if (option.Index == recipeIndex)
                    {
                        var listIndex = option.CurrentListOptionIndex;

                        defaultRecipe = recipes[listIndex];
                    }
                    else if (option.Index == typeIndex)
                    {
                        var listIndex = option.CurrentListOptionIndex;

                        defaultMemberType = memberTypes[listIndex];
                    }
                    //name
                    else if (option.Index == nameIndex)
                    {
                        var gs = new GetString();
                        gs.SetCommandPrompt("Enter a name for the region");

                        // Any outcome other than an entered string cancels the whole command, not
                        // just the renaming.
                        if (gs.Get() != GetResult.String)
                            return Result.Cancel;

                        name = gs.StringResult();
                    }
                }
            }

            // The defaults are stored only after the option loop finishes normally, so a cancelled
            // run leaves the previous choices remembered.
            _defaultRecipe = defaultRecipe;
            _defaultMemberType = defaultMemberType;

            var commands = new List<ICommand>();
            // Each surface gets its own CreateRegionFromPSub, all sharing the same name, recipe
            // and member type. The CompositeCommand groups them into a single returned command.
            foreach (var boundary in polylineBoundaries)
            {
                var createRegion = new CreateRegionFromPSub(name, boundary.Item1, boundary.Item2, defaultRecipe);

                // MemberTypes is assigned only when a real type was chosen; with "none" the
                // property keeps whatever CreateRegionFromPSub sets by default.
                if (defaultMemberType != null)
                    createRegion.MemberTypes = new List<RenraNex.Members.IMemberType> { defaultMemberType };


                commands.Add(createRegion);
            }

            command = new CompositeCommand(commands);

            return Result.Success;
        }

    }

    /// <summary>
    /// Create regions from Rhino polylines
    /// </summary>
    public class CreateRegion_Command : RenraNexRhinoCommand
    {
        /// <summary>
        /// Recipe remembered from the previous completed run, kept separately from the surface
        /// command's field.
        /// </summary>
        private Recipe _defaultRecipe;

        private RenraNex.Members.IMemberType _defaultMemberType;

        public CreateRegion_Command() => Instance = this;

        public static CreateRegion_Command Instance { get; private set; }

        public override string EnglishName => "SFCreateRegion";

        protected override Result CreateCommand(
          RhinoDoc doc,
          RunMode mode,
          out ICommand command)
        {
            command = null;

            //choose curve
            var go = new GetObject();
            go.SetCommandPrompt("Select a closed, planar polyline as the region boundary");
            go.GeometryFilter = ObjectType.Curve;
            go.SubObjectSelect = false;
            // A single curve is picked, and it is read below as object 0.
            go.Get();

            if (go.CommandResult() != Result.Success)
                return go.CommandResult();

            var boundary = go.Object(0).Curve();

            // If validation fails, CheckCurve has already printed the reason, and its Failure
            // result ends the command.
            var result = CheckCurve(boundary);

            if (result != Result.Success)
                return result;

            // This cast cannot be null here, because CheckCurve returns Success only for a
            // PolylineCurve.
            var polylineCurve = boundary as PolylineCurve;

            var recipes = RenraNexProject.ActiveProject.Recipes.ToList();
            var defaultRecipe = recipes.FirstOrDefault();
            var defaultIndex = 0;
            if (_defaultRecipe != null && recipes.IndexOf(_defaultRecipe) >= 0)
            {
                defaultRecipe = _defaultRecipe;
                defaultIndex = recipes.IndexOf(defaultRecipe);
            }

            string name = "R";

            var openings = new List<STUDIO.Core.Geometry.Polyline>();

            // add type
            var memberTypes = RenraNexProject.ActiveProject.MemberTypes.ToList();
            memberTypes.Insert(0, null);
            var defaultMemberType = memberTypes.FirstOrDefault();
            var defaultTypeIndex = 0;
            if (_defaultMemberType != null && memberTypes.IndexOf(_defaultMemberType) >= 0)
            {
                defaultMemberType = _defaultMemberType;
                defaultTypeIndex = memberTypes.IndexOf(defaultMemberType);
            }


            using (var go2 = new GetOption())
            {
                go2.AcceptNothing(true);

                var nameIndex = go2.AddOption("Name");
                // The Openings option starts a nested selection of hole curves inside the option
                // loop.
                var openingsIndex = go2.AddOption("Openings");

                var recipeIndex = go2.AddOptionList("Recipe", recipes.Select(r => RemoveSpecialCharacters(r.Name)), defaultIndex);
                var typeIndex = go2.AddOptionList("MemberType", memberTypes.Select(r => r is null ? "none" : RemoveSpecialCharacters(r.Name)), defaultTypeIndex);

                go2.SetCommandPrompt("Region options");
                while (true)
                {
                    var getResult = go2.Get();

                    if (go2.CommandResult() != Result.Success)
                        return go2.CommandResult();

                    //proceed
                    if (getResult == GetResult.Nothing)
                        break;

                    if (getResult != GetResult.Option)
                        break;

                    var option = go2.Option();

                    if (option.Index == recipeIndex)
                    {
                        var listIndex = option.CurrentListOptionIndex;

                        defaultRecipe = recipes[listIndex];
                    }
                    else if (option.Index == typeIndex)
                    {
                        var listIndex = option.CurrentListOptionIndex;

                        defaultMemberType = memberTypes[listIndex];
                    }
                    else if (option.Index == nameIndex)
                    {
                        var gs = new GetString();
                        gs.SetCommandPrompt("Enter a name for the region");

                        if (gs.Get() != GetResult.String)
                            return Result.Cancel;

                        name = gs.StringResult();
                    }
                    else if (option.Index == openingsIndex)
                    {
                        using (var go3 = new GetObject())
                        {
                            go3.SetCommandPrompt("Select opening curves.");
                            go3.GeometryFilter = ObjectType.Curve;
                            go3.SubObjectSelect = false;
                            go3.AcceptNothing(true);
                            // Preselected objects are ignored, so the boundary, which may still be
                            // selected, is not taken as an opening automatically.
                            go3.DisablePreSelect();

                            GetResult rc;

                            //loop to add all curves
                            while (true)
                            {
                                // A minimum of 0 together with AcceptNothing lets Enter finish
                                // without picking, which returns Nothing and keeps the existing
                                // openings.
                                rc = go3.GetMultiple(0, 0);

                                if (go3.CommandResult() != Result.Success)
                                    return go3.CommandResult();

                                if (rc == GetResult.Object)
                                {
                                    var curves = go3.Objects().Select(obj => obj.Curve());

                                    foreach (var curve in curves)
                                    {
                                        // One invalid opening aborts the entire command rather
                                        // than just this selection step.
                                        var checkOpening = CheckCurve(curve);

                                        if (checkOpening != Result.Success)
                                            return checkOpening;
                                    }

                                    // Each successful pick replaces the previous openings list
                                    // instead of adding to it. The lazy Select re-reads the
                                    // curves, which all passed CheckCurve, so every one is a
                                    // PolylineCurve.
                                    openings = curves.Select(c => (c as PolylineCurve).ToStudioPolyline()).ToList();
                                    break;
                                }

                                if (rc == GetResult.Nothing)
                                    break;

                            }
                        }


                    }
                }
            }

            _defaultRecipe = defaultRecipe;
            _defaultMemberType = defaultMemberType;

            // The boundary and all openings are converted to STUDIO polylines and combined into
            // one CreateRegion.
            var createRegion = new CreateRegion(name, polylineCurve.ToStudioPolyline(), openings,  defaultRecipe);

            if (defaultMemberType != null)
                createRegion.MemberTypes = new RenraNex.Members.IMemberType[] { defaultMemberType };

            command = createRegion;

            return Result.Success;
        }

        /// <summary>
        /// Checks if the provided curve is a valid region boundary or opening
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        private Result CheckCurve(Curve curve)
        {
            // The checks run in order: type, then closed, then planar. Only the first failure is
            // reported, and the order also guarantees the later checks run on a non-null
            // PolylineCurve.
            var polylineCurve = curve as PolylineCurve;
            if (polylineCurve is null)
            {
                RhinoApp.WriteLine("Selected curve is not a polyline.");
                return Result.Failure;
            }

            if (!polylineCurve.IsClosed)
            {
                RhinoApp.WriteLine("Selected polyline is not closed.");
                return Result.Failure;
            }

            if (!polylineCurve.IsPlanar())
            {
                RhinoApp.WriteLine("Selected polyline is not planar.");
                return Result.Failure;
            }

            return Result.Success;
        }


    }
}
