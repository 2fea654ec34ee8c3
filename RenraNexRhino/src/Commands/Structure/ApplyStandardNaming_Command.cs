/*
 * Applies standard naming to every structure that owns a selected member. An option prompt sets
 * IncludeAssemblyPrefix, default false, and VerticalCutoff, default 0.5, limited to 0 to 1. One
 * ApplyStandardNaming command is then made per distinct structure, and all of them are wrapped in
 * a CompositeCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Members;
using RenraNexRhino;
using RenraNexRhino.Data;
using RenraNexRhino.Extensions;

namespace RenraNexRhino.Commands.Structure
{
    public class ApplyStandardNaming_Command : RenraNexRhinoCommand
    {
        public ApplyStandardNaming_Command() => Instance = this;

        public static ApplyStandardNaming_Command Instance { get; private set; }

        public override string EnglishName => "SFApplyStandardNaming";

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            string prompt = "Select at least one member from each structure to apply standard naming to";

            // Minimum 1 and maximum 0 allows any number of members, with at least one.
            Result result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out List<RhinoControlBinding<Member, CurveObject, MemberData>> bindings);
            if (result != Result.Success) return result;

            bool includeAssemblyPrefix = false;
            double verticalCutoff = 0.5d;

            using (GetOption go = new GetOption())
            {
                go.AcceptNothing(true);

                var includeAssemblyPrefixOption = new Rhino.Input.Custom.OptionToggle(includeAssemblyPrefix, "False", "True");
                go.AddOptionToggle("IncludeAssemblyPrefix", ref includeAssemblyPrefixOption);

                // The bounds of 0.0 and 1.0 stop the user from entering a cutoff outside that
                // range.
                var verticalCutoffOption = new Rhino.Input.Custom.OptionDouble(verticalCutoff, 0.0, 1.0);
                go.AddOptionDouble("VerticalCutoff", ref verticalCutoffOption);

                go.SetCommandPrompt("Options");

                GetResult get;
                // Prompts again after each option change. The condition is true only for Option,
                // so Enter or any other successful result ends the loop.
                do
                {
                    get = go.Get();
                    if (go.CommandResult() != Result.Success)
                        return go.CommandResult();
                }
                while (get != GetResult.Nothing && get == GetResult.Option);

                // The option objects are updated in place while the prompt runs, so their final
                // values are read only after the loop.
                includeAssemblyPrefix = includeAssemblyPrefixOption.CurrentValue;
                verticalCutoff = verticalCutoffOption.CurrentValue;
            }

            // Distinct gives one naming command per structure, however many of its members were
            // picked.
            var structures = bindings.Select(m => m.RenraNexObject.Structure).Distinct().Select(s => s.Id).ToList();
            var commands = new List<ICommand>();

            foreach (Guid structureId in structures)
                commands.Add(new ApplyStandardNaming(structureId, includeAssemblyPrefix, verticalCutoff));

            command = new CompositeCommand(commands);

            return Result.Success;
        }
    }
}
