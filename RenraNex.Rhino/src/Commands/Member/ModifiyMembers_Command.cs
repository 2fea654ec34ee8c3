/*
 * Lets the user pick members and set any of member type, priority, X justification and Y
 * justification in one option prompt, then builds a composite command that writes those choices
 * onto the picks. Each property has an unset state ("none", or the string "null" for priority),
 * and only properties moved off that state are written. Picks are grouped by structure id, and
 * each group becomes one ModifyMembers entry holding the Duplicate results. Cancelling any prompt
 * returns without a command.
 */
using Rhino;
using Rhino.Input;
using Rhino.Input.Custom;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Rhino.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Rhino.Commands.Member
{
    public class ModifiyMembers_Command : RenraNexRhinoCommand
    {
        public ModifiyMembers_Command()
        {
            Instance = this;
        }

        public static ModifiyMembers_Command Instance { get; private set; }

        public override string EnglishName => "SFModifyMembers";

        protected override global::Rhino.Commands.Result CreateCommand(RhinoDoc doc, global::Rhino.Commands.RunMode mode, out ICommand command)
        {
            command = null;

            // 1. Get Member(s)
            var prompt = "Select members to modify";
            var result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var members);

            if (result != global::Rhino.Commands.Result.Success) return result;

            // 2. Create Input Options for Member properties
            List<IMemberType> memTypes = RenraNexProject.ActiveProject.MemberTypes.ToList();
            // Index 0 holds null to stand for "none", which keeps option list indexes equal to
            // memTypes indexes; the default selection is therefore null, meaning the member type
            // stays unchanged.
            memTypes.Insert(0, null);
            IMemberType selectedMemberType = memTypes.First();

            // Priority is kept as text, with the literal "null" as its unset marker, and is turned
            // into an int only when applied.
            var selectedPriority = "null";

            // The justification lists put "none" at index 0 ahead of the enum names, so list index
            // i (i > 0) is the enum name at XJustEnumNames[i].
            var XJustEnumNames = new List<string>() { "none" };
            XJustEnumNames.AddRange(Enum.GetNames(typeof(XJustification)));
            XJustification? xJust = null;

            var YJustEnumNames = new List<string>() { "none" };
            YJustEnumNames.AddRange(Enum.GetNames(typeof(YJustification)));
            YJustification? yJust = null;



            using (var method_options = new GetOption())
            {
                method_options.AcceptNothing(true);

                var idxMemTypeList = method_options.AddOptionList("MemberType", memTypes.Select(r => r == null ? "none" : RemoveSpecialCharacters(r.Name)), 0);
                var idxPriority = method_options.AddOption("Priority");
                var idxXJust = method_options.AddOptionList("XJustification", XJustEnumNames, 0);
                var idxYJust = method_options.AddOptionList("YJustification", YJustEnumNames, 0);


                method_options.SetCommandPrompt("Member options");
                // Repeats until Enter (GetResult.Nothing) so several options can be set in one
                // pass; a non-success CommandResult ends the command with command still null.
                while (true)
                {
                    var res = method_options.Get();
                    if (method_options.CommandResult() != global::Rhino.Commands.Result.Success)
                        return method_options.CommandResult();

                    if (res == GetResult.Nothing)
                        break;

                    if (res == GetResult.Option)
                    {
                        var option = method_options.Option();

                        if (option.Index == idxMemTypeList)
                        {
                            int memTypeIndexOption = option.CurrentListOptionIndex;
                            selectedMemberType = memTypes[memTypeIndexOption];
                        }
                        else if (option.Index == idxPriority)
                        {
                            // Priority is not a list option: clicking it opens a separate string
                            // prompt, and any result other than a string cancels the whole
                            // command.
                            var priority = new GetString();
                            priority.SetCommandPrompt("Enter an integer value for priority");
                            if (priority.Get() == GetResult.String)
                            {
                                var priorityString = priority.StringResult();

                                // Non-integer input is ignored and the option prompt is shown
                                // again; the parsed value is discarded and parsed again
                                // when applied.
                                if (Int32.TryParse(priorityString, out _)) // Make sure it is an integer
                                    selectedPriority = priorityString;
                            }
                            else
                            {
                                return global::Rhino.Commands.Result.Cancel;
                            }
                        }
                        else if (option.Index == idxXJust)
                        {
                            int xjust_select = option.CurrentListOptionIndex;

                            // Picking index 0 ("none") leaves xJust as it already is; index 2, for
                            // example, selects the name at position 1 of Enum.GetNames, which is
                            // parsed back into an XJustification value.
                            if (xjust_select != 0)
                            {
                                string xJust_string = XJustEnumNames[xjust_select];
                                xJust = (XJustification)Enum.Parse(typeof(XJustification), xJust_string);
                            }
                        }
                        else if (option.Index == idxYJust)
                        {
                            int yjust_select = option.CurrentListOptionIndex;

                            // Same mapping as for X: index 0 changes nothing, and any other index
                            // is parsed from YJustEnumNames.
                            if (yjust_select != 0)
                            {
                                string yJust_string = YJustEnumNames[yjust_select];
                                yJust = (YJustification)Enum.Parse(typeof(YJustification), yJust_string);
                            }
                        }
                    }
                }
            }

            var categorizedIds = members.GroupBy(m => m.RenraNexObject.StructureId);

            CompositeCommand compositeCommand = new CompositeCommand();

            foreach (var group in categorizedIds)
            {
                // Edits go to the Duplicate results, so the picked objects themselves are not
                // changed here.
                List<Members.Member> memberList = group.Select(m => m.RenraNexObject.Duplicate()).ToList();

                // Only modify if option has been set
                foreach (var member in memberList)
                {
                    if (selectedMemberType != null)
                        member.MemberTypeId = selectedMemberType.Id;

                    if (selectedPriority != "null")
                        member.Priority = Int32.Parse(selectedPriority);

                    if (xJust != null)
                        member.XJustification = xJust.Value;

                    if (yJust != null)
                        member.YJustification = yJust.Value;
                }

                // One entry per structure, keyed by the group's structure id.
                compositeCommand.Add(new ModifyMembers(group.Key, memberList));
            }

            command = compositeCommand;

            return global::Rhino.Commands.Result.Success;
        }
    }
}
