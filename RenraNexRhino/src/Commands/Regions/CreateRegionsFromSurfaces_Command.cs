/*
 * Turns one or more picked planar surfaces into region boundaries and returns a single command
 * that creates a region for each one. Each Brep is converted with TryToPsub into a PSub and a
 * Plane before any options are shown. A shared option loop then sets one name, one recipe and an
 * optional member type for all of them, with the last choices kept in fields and preselected on
 * the next run. The per-surface CreateRegionFromPSub commands are wrapped in one CompositeCommand
 * and handed back through the out parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.RhinoCommon.RhinoGeometryExtensions;
using RenraNex.Commands;
using RenraNex.Commands.Regions;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions;
using Plane = STUDIO.Core.Geometry.Plane;

namespace RenraNexRhino.Commands.Regions
{
    public class CreateRegionsFromSurfaces_Command : RenraNexRhinoCommand
    {
        public CreateRegionsFromSurfaces_Command()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a refence in a static property.
            Instance = this;
        }

        /// <summary>The only instance of this command.</summary>
        public static CreateRegionsFromSurfaces_Command Instance
        {
            get; private set;
        }

        private Recipe _defaultRecipe;
        private IMemberType _defaultMemberType;


        public override string EnglishName => "SFCreateRegionsFromSurfaces";

        /// <summary> Get input and create command instance.  Override to create custom input logic. </summary>
        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            // These are ref slots that TryToPsub fills for each brep, and their values go into
            // that brep's tuple right after the call.
            PSub psub = default;
            Plane plane = default;

            command = null;

            GetObject go = new GetObject();
            go.SetCommandPrompt("Select planar surfaces as the region boundaries");
            go.GeometryFilter = ObjectType.Brep;
            go.SubObjectSelect = false;

            // At least one brep must be picked, with no upper limit; a cancel passes through via
            // CommandResult.
            go.GetMultiple(1, 0);

            if (go.CommandResult() != Result.Success)
                return go.CommandResult();

            // Each selected object is read as a Brep before the conversion below.
            var breps = go.Objects().Select(o => o.Brep());

            List<Tuple<PSub, Plane>> regionBoundaries = new List<Tuple<PSub, Plane>>();

            foreach (var brep in breps)
            {
                if (!brep.TryToPsub(ref psub, ref plane))
                    throw new Exception("Could not convert surface to valid region boundary");

                regionBoundaries.Add(new Tuple<PSub, Plane>(psub, plane));
            }

            List<Recipe> recipes = RenraNexProject.ActiveProject.Recipes.ToList();

            var activeRecipe = recipes.FirstOrDefault();
            var activeIndex = 0;

            // The remembered recipe is used only while the project still holds it; otherwise the
            // first recipe at index 0 is kept, and that is null when the project has no recipes.
            if (_defaultRecipe != null && recipes.Contains(_defaultRecipe))
            {
                activeRecipe = _defaultRecipe;
                // The remembered recipe is only used while it is still in the project, so IndexOf
                // gives a valid initial list index.
                activeIndex = recipes.IndexOf(activeRecipe);
            }

            string name = "R";

            List<IMemberType> memberTypes = RenraNexProject.ActiveProject.MemberTypes.ToList();
            // Index 0 is a null "none" entry, so the option list index maps straight into
            // memberTypes and 0 means no member type.
            memberTypes.Insert(0, null);

            var activeMemberType = memberTypes.FirstOrDefault();
            var activeMemberTypeIndex = 0;

            // As with the recipe, a member type removed from the project falls back to "none" at
            // index 0.
            if (_defaultMemberType != null && memberTypes.Contains(_defaultMemberType))
            {
                activeMemberType = _defaultMemberType;
                activeMemberTypeIndex = memberTypes.IndexOf(activeMemberType);
            }

            using (var gp = new GetOption())
            {
                gp.AcceptNothing(true);

                var nameIndex = gp.AddOption("Name");
                // The list option index is used to look up the recipe, so the cleaned display
                // names never have to match the real names.
                var recipeIndex = gp.AddOptionList("Recipe", recipes.Select(r => RemoveSpecialCharacters(r.Name)), activeIndex);

                var memberTypeIndex = gp.AddOptionList("MemberType", memberTypes.Select(r => r == null ? "none" : RemoveSpecialCharacters(r.Name)), activeMemberTypeIndex);
                gp.SetCommandPrompt($"Region options");

                while (true)
                {
                    // Choosing an option updates a value and prompts again; Enter (Nothing) or any
                    // non-option result keeps the current choices and ends the loop.
                    var getTerm = gp.Get();

                    if (gp.CommandResult() != Result.Success)
                        return gp.CommandResult();

                    if (getTerm == GetResult.Nothing)
                        break;

                    if (getTerm != GetResult.Option)
                        break;

                    var option = gp.Option();

                    if (option.Index == recipeIndex)
                    {
                        var currentListValue = option.CurrentListOptionIndex;
                        activeRecipe = recipes[currentListValue];
                    }

                    else if (option.Index == memberTypeIndex)
                    {
                        var currentListValue = option.CurrentListOptionIndex;
                        activeMemberType = memberTypes[currentListValue];
                    }

                    else if (option.Index == nameIndex)
                    {
                        GetString gs = new GetString();
                        gs.SetCommandPrompt("Enter a name for the region");

                        // Anything but a typed string, including Escape, ends the whole command
                        // with Failure.
                        var getStringTerm = gs.Get();
                        if (getStringTerm == GetResult.String)
                            name = gs.StringResult();
                        else
                            return Result.Failure;
                    }
                }
            }

            // Kept only when the loop ends normally, so a cancelled or failed run leaves the
            // earlier defaults in place.
            _defaultRecipe = activeRecipe;
            _defaultMemberType = activeMemberType;

            var commands = new List<ICommand>();

            foreach(var boundary in regionBoundaries)
            {
                // Every surface gets the same name, recipe and member type; only the PSub and
                // Plane differ.
                var c = new CreateRegionFromPSub(name, boundary.Item1, boundary.Item2, activeRecipe);

                if (activeMemberType != null)
                    c.MemberTypes = new List<IMemberType>() { activeMemberType };

                commands.Add(c);
            }

            // Wrapping the per-surface commands lets the base class receive one command for the
            // whole selection.
            command = new CompositeCommand(commands);

            return Result.Success;
        }

    }
}
