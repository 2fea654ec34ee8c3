/*
 * Sets the detail level on a group of picked members, chosen from a command-line list of every
 * MemberDetailLevel value. Members are picked through GetMemberObject. No member is changed until
 * the option prompt ends, and cancelling the prompt leaves all members as they were.
 */
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNexRhino.Members.Commands;
using RenraNexRhino.Members;
using System;
using System.Linq;

namespace RenraNexRhino.Commands.Utility
{
    public class SetMemberDetailLevel_Command : Command
    {
        public SetMemberDetailLevel_Command()
        {
            Instance = this;
        }

        ///<summary>The only instance of the SFSetMemberDetailLevel command.</summary>
        public static SetMemberDetailLevel_Command Instance { get; private set; }

        public override string EnglishName => "SFSetMemberDetailLevel";

        protected override Result RunCommand(Rhino.RhinoDoc doc, RunMode mode)
        {

            string prompt = "Select members";

            var result = new GetMemberObject().GetMemberObjects(prompt, 1, 0, out var memberObjects);
            if (result != Result.Success) { return result; }

            var detailLevel = memberObjects.First().DetailLevel;

            using (GetOption getOption = new())
            {
                getOption.AcceptNothing(true);
                // The list follows the enum's declared order, so a list index maps straight back
                // into this list; e.g. picking the third entry sets options[2].
                var options = Enum.GetValues(typeof(MemberDetailLevel)).Cast<MemberDetailLevel>().ToList();
                // Pressing Enter without choosing applies this first enum value to all members.
                detailLevel = options.FirstOrDefault();
                int opIndex = getOption.AddOptionList("DetailLevel", options.Select(r => r.ToString()), 0);

                getOption.SetCommandPrompt("Options");


                while (true)
                {
                    GetResult get = getOption.Get();
                    if (getOption.CommandResult() != Result.Success)
                        return getOption.CommandResult();

                    // Enter ends the prompt and applies the current choice. Choosing from the list
                    // prompts again and keeps the last choice.
                    if (get == GetResult.Nothing)
                        break;
                    else if (get == GetResult.Option)
                    {
                        CommandLineOption lastOption = getOption.Option();
                        int index = lastOption.Index;
                        if (index == opIndex)
                        {
                            int setIndex = lastOption.CurrentListOptionIndex;
                            detailLevel = options[setIndex];
                            continue;
                        }
                    }

                    break;
                }

            }
            // The same level is assigned to every picked member.
            foreach (var memberObject in memberObjects)
            {
                memberObject.DetailLevel = detailLevel;
            }
            return Result.Success;
        }
    }
}
