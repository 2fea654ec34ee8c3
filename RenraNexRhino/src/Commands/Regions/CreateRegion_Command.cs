/*
 * Builds a CreateRegion command from one user-picked curve that must be a closed, planar
 * PolylineCurve. After the boundary is checked, an option loop lets the user set a name, pick
 * opening curves, and choose a recipe and an optional member type from the active project. The
 * chosen recipe and member type are kept in fields on the single command instance and preselected
 * the next time the command runs. The finished command goes out through the out parameter; any
 * cancel or failed check returns early with command left null.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Commands;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions;

namespace RenraNexRhino.Commands.Regions
{
    public class CreateRegion_Command : RenraNexRhinoCommand
    {
        public CreateRegion_Command()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a refence in a static property.
            Instance = this;
        }

        /// <summary>The only instance of this command.</summary>
        public static CreateRegion_Command Instance
        {
            get; private set;
        }

        /// <summary>
        /// These persist across runs because Rhino keeps one instance of the command; they are
        /// written only after the option loop finishes normally.
        /// </summary>
        private Recipe _defaultRecipe;
        private IMemberType _defaultMemberType;

        public override string EnglishName => "SFCreateRegion";

        /// <summary> Get input and create command instance.  Override to create custom input logic. </summary>
        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            Rhino.Input.Custom.GetObject go = new Rhino.Input.Custom.GetObject();
            go.SetCommandPrompt("Select a closed, planar polyline as the region boundary");
            go.GeometryFilter = ObjectType.Curve;
            go.SubObjectSelect = false;

            // Only one object is taken; CommandResult catches Escape or other non-success results,
            // and that result is passed straight back.
            go.Get();

            if (go.CommandResult() != Result.Success)
                return go.CommandResult();

            var curve = go.Object(0).Curve();

            // CheckCurve prints the reason to the command line and returns Failure, which ends the
            // command.
            var checkCurve = CheckCurve(curve);

            if (checkCurve != Result.Success)
                return checkCurve;


            // CheckCurve has already confirmed the type, so this cast is not null here.
            var boundaryCurve = curve as PolylineCurve;

            List<Recipe> recipes = RenraNexProject.ActiveProject.Recipes.ToList();

            var activeRecipe = recipes.FirstOrDefault();
            var activeIndex = 0;

            if (_defaultRecipe != null)
            {
                // A remembered recipe that was removed from the project falls back to the first.
                activeIndex = System.Math.Max(0, recipes.IndexOf(_defaultRecipe));
                activeRecipe = recipes.ElementAtOrDefault(activeIndex);
            }

            string name = "R";
            var openings = new List<STUDIO.Core.Geometry.Polyline>();

            List<IMemberType> memberTypes = RenraNexProject.ActiveProject.MemberTypes.ToList();
            // The null entry at index 0 stands for "none", so list option indexes match
            // memberTypes indexes one to one.
            memberTypes.Insert(0, null);

            var activeMemberType = memberTypes.FirstOrDefault();
            var activeMemberTypeIndex = 0;

            if(_defaultMemberType != null)
            {
                // Same fallback as for recipes: a remembered type no longer in the project gives
                // IndexOf -1, Max turns that into 0, and the "none" entry is selected.
                activeMemberTypeIndex = System.Math.Max(0, memberTypes.IndexOf(_defaultMemberType));
                activeMemberType = memberTypes[activeMemberTypeIndex];
            }

            using (var gp = new GetOption())
            {
                gp.AcceptNothing(true);

                var nameIndex = gp.AddOption("Name");
                var openingsIndex = gp.AddOption("Openings");
                // Display text is cleaned with RemoveSpecialCharacters, but the choice maps back
                // by list index into recipes, so the cleaned text never has to match a name.
                var recipeIndex = gp.AddOptionList("Recipe", recipes.Select(r => RemoveSpecialCharacters(r.Name)), activeIndex);

                var memberTypeIndex = gp.AddOptionList("MemberType", memberTypes.Select(r => r == null ? "none" : RemoveSpecialCharacters(r.Name)), activeMemberTypeIndex);
                gp.SetCommandPrompt($"Region options");
                while (true)
                {
                    // Each option choice updates a value and prompts again; Enter (Nothing) or any
                    // non-option result ends the loop and keeps the current values.
                    var getTerm = gp.Get();

                    if (gp.CommandResult() != Result.Success)
                        return gp.CommandResult();

                    if (getTerm == GetResult.Nothing)
                        break;

                    if (getTerm != GetResult.Option)
                        break;

                    var option = gp.Option();

                    if(option.Index == recipeIndex)
                    {
                        var currentListValue = option.CurrentListOptionIndex;
                        activeRecipe = recipes[currentListValue];
                    }

                    else if(option.Index == memberTypeIndex)
                    {
                        var currentListValue = option.CurrentListOptionIndex;
                        activeMemberType = memberTypes[currentListValue];
                    }

                    else if(option.Index == nameIndex)
                    {
                        GetString gs = new GetString();
                        gs.SetCommandPrompt("Enter a name for the region");

                        // Anything other than a typed string, including Escape, aborts the whole
                        // command with Failure rather than just leaving the name unchanged.
                        if(gs.Get() == GetResult.String)
                            name = gs.StringResult();

                        else
                            return Result.Failure;

                        continue;
                    }

                    else if(option.Index == openingsIndex)
                    {
                        using (var go2 = new GetObject())
                        {
                            go2.SetCommandPrompt("Select opening curves.");
                            go2.GeometryFilter = ObjectType.Curve;
                            go2.SubObjectSelect = false;
                            go2.AcceptNothing(true);

                            // Preselected curves are not taken as openings; the user has to pick
                            // them at this prompt.
                            go2.DisablePreSelect();
                            var gorv = GetResult.Object;
                            while (true)
                            {
                                // A minimum and maximum of 0 allow any number of curves; pressing
                                // Enter returns Nothing and keeps the openings chosen before.
                                gorv = go2.GetMultiple(0, 0);

                                if (go2.CommandResult() != Result.Success)
                                    return go2.CommandResult();

                                if (gorv == GetResult.Object)
                                {
                                    var objs = go2.Objects().Select(obj => obj.Curve());

                                    // Every opening must pass the same polyline, closed and planar
                                    // checks as the boundary; the first bad one ends the command.
                                    foreach(var obj in objs)
                                    {
                                        var checkOpening = CheckCurve(obj);
                                        
                                        if (checkOpening != Result.Success)
                                            return checkOpening;
                                    }

                                    // Choosing Openings again replaces the earlier list rather
                                    // than adding to it.
                                    openings = objs.Select(c => (c as PolylineCurve).ToStudioPolyline()).ToList();
                                    break;
                                }
                                else if (gorv == GetResult.Nothing)
                                    break;
                            }
                        }
                    }
                }
            }
            
            // Stored only on this path, so a cancelled or failed run keeps the previous defaults.
            _defaultRecipe = activeRecipe;
            _defaultMemberType = activeMemberType;


            var c = new CreateRegion(name, (boundaryCurve).ToStudioPolyline(), openings, activeRecipe);

            // MemberTypes is set only when an entry other than "none" was chosen.
            if (activeMemberType != null)
                c.MemberTypes = new List<IMemberType>() { activeMemberType };

            command = c;

            return Result.Success;
        }

        /// <summary>
        /// Checks run in order type, closed, planar, and the first failing one decides the message;
        /// a curve that looks like a polyline but is not a PolylineCurve fails the first check.
        /// </summary>
        Result CheckCurve(Curve curve)
        {
            if(!(curve is PolylineCurve polyCurve))
            {
                RhinoApp.WriteLine("Selected curve is not a polyline.");
                return Result.Failure;
            }

            if(!polyCurve.IsClosed)
            {
                RhinoApp.WriteLine("Selected polyline is not closed.");
                return Result.Failure;
            }

            if(!polyCurve.IsPlanar())
            {
                RhinoApp.WriteLine("Selected polyline is not planar.");
                return Result.Failure;
            }

            return Result.Success;
        }
    }


}
