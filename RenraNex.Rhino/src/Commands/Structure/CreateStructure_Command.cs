/*
 * Turns curves picked in Rhino into members of a new structure and returns a CreateStructure
 * command for them. The prompt offers a name, a member type and whether to delete the input
 * curves. The member type last used is kept on the command instance and offered first on the next
 * run. Each curve becomes a member named after its Rhino object name, or after a running number
 * when it has none. The input curves are deleted only after their geometry has been read into
 * members.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Assemblies;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Extensions;
using System.Collections.Generic;
using System.Linq;
using Curve = Rhino.Geometry.Curve;

namespace RenraNex.Rhino.Commands.Structure
{
    using Member = RenraNex.Members.Member;
    public class CreateStructure_Command : RenraNexRhinoCommand
    {
        private static CreateStructure_Command _instance;
        /// <summary>
        /// Remembered between runs of this command instance; it is set just before a command is
        /// returned.
        /// </summary>
        private IMemberType _defaultMemberType;

        public CreateStructure_Command() => _instance = this;

        public static CreateStructure_Command Instance => _instance;


        public override string EnglishName => "SF" + nameof(CreateStructure_Command).Replace("_Command", string.Empty);

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            var go = new GetObject();
            go.GeometryFilter = ObjectType.Curve;

            //allowing the user to preselect objects of the right geometry
            //and the right user defined category, if this last one is
            //in place. Then, in the moment of getting the objects, they
            //will ignored.
            go.EnableClearObjectsOnEntry(false);
            go.EnableUnselectObjectsOnExit(false);
            go.DeselectAllBeforePostSelect = false;
            go.SetCommandPrompt("Select member axes for the structure");

            var deleteInput = true;
            var optionDeleteInput = new OptionToggle(deleteInput, "False", "True");
            go.AddOptionToggle("Delete Input", ref optionDeleteInput);

            var name = "S";
            var nameIndex = go.AddOption("Name");

            var memberTypes = RenraNexProject.ActiveProject.MemberTypes.ToList();
            var defaultMemberType = memberTypes.FirstOrDefault();

            int initialIndex = 0;

            if (this._defaultMemberType != null)
            {
                // If the remembered type is no longer in the project, the first entry is used
                // instead.
                initialIndex = memberTypes.IndexOf(this._defaultMemberType);
                if (initialIndex >= 0)
                    defaultMemberType = this._defaultMemberType;
                else
                    initialIndex = 0;
            }

            // The list index chosen later is used directly against memberTypes, so the option list
            // and memberTypes must keep the same order.
            var memberIndex = go.AddOptionList("MemberType", memberTypes.Select(r => RemoveSpecialCharacters(r.Name)), initialIndex );

            var connectionType = RenraNexProject.ActiveProject.ConnectionTypes.FirstOrDefault();

            for (; ; )
            {
                // Asks for at least one curve; 0 as the maximum means no upper limit.
                go.GetMultiple(1, 0);

                if (go.CommandResult() != Result.Success)
                {
                    return go.CommandResult();
                }
                else if (go.Result() == GetResult.Option)
                {
                    var option = go.Option();

                    if (option.Index == memberIndex)
                    {
                        defaultMemberType = memberTypes[option.CurrentListOptionIndex];
                        continue;
                    }
                    else if (option.Index == nameIndex)
                    {
                        var namePrompt = new GetString();
                        namePrompt.SetCommandPrompt("Enter a name for the region");

                        if (namePrompt.Get() == GetResult.String)
                        {
                            name = namePrompt.StringResult();
                            continue;
                        }

                        // Cancelling the name prompt aborts the whole command with Failure instead
                        // of returning to selection.
                        return Result.Failure;
                    }

                // Other options, such as the Delete Input toggle, update their values in place
                // through the ref, so selection just resumes.
                continue;
                }
                else if (go.ObjectsWerePreselected)
                {
                    //if we preselect command-independent objects on the RhinoDoc,
                    //like lines or text objects, then, if they have the apropiate filer type,
                    //they will be added to the list of Rhino Objects, causing a conflict.
                    //To prevent this, we disable preselection.
                    go.EnablePreSelect(false, true); // <- don't ignore "earlier" preselected objects.
                    continue;
                }

                // Reached when objects were picked at the prompt; a preselected set causes one
                // more pass with preselection turned off.
                break;
            }

            // Read only after the loop, since the toggle may have been flipped during the prompts.
            deleteInput = optionDeleteInput.CurrentValue;

            var members = new List<Member>();

            // iterate through the selected splines
            int counter = 0;

            for (int i = 0; i < go.ObjectCount; i++)
            {
                RhinoObject ro = go.Object(i).Object();
                Curve curve = ro.Geometry as Curve;

                var memberName = ro.Attributes.Name;

                // Unnamed curves are numbered from 0 in pick order, and named ones are skipped by
                // the count: curves named "A", unnamed, unnamed become "A", "0", "1".
                if( string.IsNullOrEmpty(memberName))
                    memberName = $"{counter++}";

                var member = new Member( (ISegmentedCurve)curve.ToStudioCurve(), "", null);
                member.Name = memberName;

                members.Add(member );
            }

            
            

            // Stored only after a successful selection, so a cancelled run keeps the previously
            // remembered type.
            this._defaultMemberType = defaultMemberType;

            // The structure starts with no connections, no assemblies and a single member type id;
            // the last list is passed empty.
            command = new CreateStructure( name, members, new List<Connection>(), new List<IAssembly>(), new List<System.Guid> { defaultMemberType.Id }, new List<System.Guid>() );

            // Runs after the members were built from the curves, so their geometry has already
            // been read.
            if (deleteInput)
            {
                // delete
                foreach (var ro in go.Objects())
                {
                    // The second argument is Rhino's quiet flag, which suppresses the message
                    // shown when an object cannot be deleted.
                    RhinoDoc.ActiveDoc.Objects.Delete(ro, true);
                }
            }

            return Result.Success;
        }
    }
}
