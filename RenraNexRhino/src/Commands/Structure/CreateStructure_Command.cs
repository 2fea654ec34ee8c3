/*
 * Turns picked Rhino curves into members of a new structure and returns a CreateStructure command
 * for it. A single GetObject prompt carries three options: a toggle that deletes the input curves,
 * a structure name, and a member type list that starts on the type used last time. Each curve
 * becomes a Member named after its Rhino object name or a running number, and all members share
 * the chosen type. The structure starts with no connections, assemblies or regions.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input.Custom;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Assemblies;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexRhino.Commands.Structure {
    public class CreateStructure_Command : RenraNexRhinoCommand {
        static CreateStructure_Command _instance;
        /// <summary>
        /// Holds the member type chosen on the last successful run so the list can preselect it
        /// next time. It lives as long as this command object.
        /// </summary>
        IMemberType _defaultMemberType;
        public CreateStructure_Command() {
            _instance = this;
        }

        public static CreateStructure_Command Instance { get { return _instance; } }
        public override string EnglishName {
            get { return "SFCreateStructure"; }
        }

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command) {
            command = null;

            var go = new GetObject();
            go.GeometryFilter = Rhino.DocObjects.ObjectType.Curve;
            // Objects are not cleared on entry or unselected on exit, so curves picked before an
            // option is chosen stay selected across the repeated GetMultiple calls.
            go.EnableClearObjectsOnEntry(false);
            go.EnableUnselectObjectsOnExit(false);
            go.DeselectAllBeforePostSelect = false;

            // set up the prompts
            go.SetCommandPrompt("Select member axes for the structure");
            bool deleteLines = true;
            var optionDeleteLines = new OptionToggle(deleteLines, "False", "True");
            go.AddOptionToggle("Delete Input", ref optionDeleteLines);

            string name = "S";
            var nameOptionIndex = go.AddOption("Name");

            var memberTypes = RenraNexProject.ActiveProject.MemberTypes.ToList();
            var selectedMemberType = memberTypes.FirstOrDefault();
            int selectedIndex = 0;
            if (_defaultMemberType != null && memberTypes.Contains(_defaultMemberType)) {
                selectedMemberType = _defaultMemberType;
                // The remembered type is used only while it is still in the project's list.
                selectedIndex = memberTypes.IndexOf(selectedMemberType);
            }
            int memberTypeOptionIndex = go.AddOptionList("MemberType", memberTypes.Select(r => RemoveSpecialCharacters(r.Name)), selectedIndex);

            var connectionType = RenraNexProject.ActiveProject.ConnectionTypes.FirstOrDefault();

            while (true) {
                // get multiple objects
                go.GetMultiple(1, 0);
                if (go.CommandResult() != Result.Success) {
                    return go.CommandResult();

                } else if (go.Result() == Rhino.Input.GetResult.Option) {
                    var op = go.Option();
                    // Choosing a type or a name re-runs the prompt, so the user can change several
                    // options before picking curves.
                    if (op.Index == memberTypeOptionIndex) {
                        selectedMemberType = memberTypes[op.CurrentListOptionIndex];
                        continue;

                    } else if (op.Index == nameOptionIndex) {
                        GetString gstr = new GetString();
                        gstr.SetCommandPrompt("Enter a name for the region");
                        if (gstr.Get() == Rhino.Input.GetResult.String) {
                            name = gstr.StringResult();
                            continue;
                        } else {
                            // Escaping the name prompt cancels the whole command.
                            return Result.Cancel;
                        }
                    }

                    continue;
                }

                // With preselected curves, GetMultiple returns at once. Preselection is therefore
                // turned off and the prompt re-run, so the options can still be set and more
                // curves added.
                if (go.ObjectsWerePreselected) {
                    go.EnablePreSelect(false, true);
                    continue;
                }

                break;
            }

            // get the current value of the delete lines toggle
            deleteLines = optionDeleteLines.CurrentValue;


            var members = new List<Member>();
            // Unnamed curves are numbered in pick order, and c counts only unnamed curves, so
            // named curves leave no gap: curves named "A", unnamed, unnamed become A, 0, 1.
            int c = 0;
            for (int i = 0; i < go.ObjectCount; i++) {

                Rhino.DocObjects.RhinoObject obj = go.Object(i).Object();
                // Specificaly only getting curve geoemtry
                Rhino.Geometry.Curve crv = obj.Geometry as Rhino.Geometry.Curve;
                string memberName = obj.Attributes.Name;
                if (string.IsNullOrEmpty(memberName))
                    memberName = (c++).ToString();

                var m = new Member(crv.ToStudioCurve(),
                    connectionId: "",
                    normal: null);
                m.Name = memberName;

                members.Add(m);
            }

            // The type is stored only after picking has succeeded, so a cancelled run keeps the
            // earlier default.
            _defaultMemberType = selectedMemberType;

            command = new CreateStructure(
                name,
                members,
                connections: new List<Connection>(),
                assemblies: new List<IAssembly>(),
                memberTypeIds: new List<System.Guid>() { selectedMemberType.Id },
                regionIds: new List<System.Guid>());

            // Deletion happens only after the members have been built from the curves. The quiet
            // flag suppresses a message when a delete fails.
            if (deleteLines) {
                foreach (var obj in go.Objects()) {
                    RhinoDoc.ActiveDoc.Objects.Delete(obj, quiet: true);
                }
            }

            return Result.Success;
        }
    }
}
