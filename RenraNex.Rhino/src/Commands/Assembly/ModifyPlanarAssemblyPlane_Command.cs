/*
 * Asks the user to pick members and then set three toggles (FlipX on by default, FlipY and
 * AlignToWorld off). It turns the selection into one ModifyPlanarAssemblyPlane per distinct
 * structure and assembly pair. Members are grouped by structure id, and assembly ids are
 * deduplicated within each group, so several picked members of one assembly still yield a single
 * change. All changes go into one CompositeCommand returned through the out parameter.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex;
using RenraNex.Commands;
using RenraNex.Commands.Assemblies;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Rhino.Data;
using System.Linq;

namespace RenraNex.Rhino.Commands.Assembly
{
    public class ModifyPlanarAssemblyPlane_Command : RenraNexRhinoCommand
    {
        public ModifyPlanarAssemblyPlane_Command() { Instance = this; }
        public static ModifyPlanarAssemblyPlane_Command? Instance { get; private set; }

        public override string EnglishName => "SFModifyPlanarAssemblyPlane";

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand? command) {
            // Stays null on every early return, so a cancelled or failed selection or option
            // prompt hands back no command.
            command = null;

            var result = new GetMemberObject().
                GetRenraNexObjects("Select at least one member from each assembly to modify",
                minimumNumber: 1,
                maximumNumer: 0,
                out var members);
            if (result is not Result.Success) return result;

            //Get Options
            bool flipX = true;
            bool flipY = false;
            bool alignToWolrd = false;
            using (var getOpt = new GetOption())
            {
                getOpt.SetCommandPrompt("Options");
                getOpt.AcceptNothing(true);
                // Each toggle starts at the same value as its matching local above and shows
                // "false" and "true" as its off and on labels.
                var flipXOptionToggle = new OptionToggle(true, "false", "true");
                var flipYOptionToggle = new OptionToggle(false, "false", "true");
                var alignWorldOptionToggle = new OptionToggle(false, "false", "true");
                getOpt.AddOptionToggle("FlipX", ref flipXOptionToggle);
                getOpt.AddOptionToggle("FlipY", ref flipYOptionToggle);
                getOpt.AddOptionToggle("AlignToWorld", ref alignWorldOptionToggle);

                while (true)
                {
                    GetResult get_rc = getOpt.Get();
                    // Loop while the user toggles options; cancel stops the command, and Enter or
                    // any other non-option result ends input and keeps the current toggle values.
                    if (get_rc == GetResult.Cancel) return Result.Cancel;
                    if (get_rc == GetResult.Nothing || get_rc != GetResult.Option) break;
                }

                // Read only after the loop ends, so the last state the user left each toggle in is
                // what the commands receive.
                flipX = flipXOptionToggle.CurrentValue;
                flipY = flipYOptionToggle.CurrentValue;
                alignToWolrd = alignWorldOptionToggle.CurrentValue;

            }

            // For example, members in assemblies A and A of structure S1 plus assembly A of S2
            // give two groups and two commands, (S1, A) and (S2, A), since assembly ids are only
            // deduplicated inside their own structure.
            var structureGroupings = members.GroupBy(m => m.RenraNexObject.StructureId);
            var composite = new CompositeCommand();
            foreach (var structureGrouping in structureGroupings)
            {
                var assemblyIds = structureGrouping.Select( m => m.RenraNexObject.AssemblyId).Distinct();
                foreach(var assemblyId in assemblyIds)
                {
                    composite.Add(new ModifyPlanarAssemblyPlane(structureGrouping.Key, assemblyId, flipX, flipY, alignToWolrd));
                }

            }
            command = composite;
            return Result.Success;

        }
    }
}
