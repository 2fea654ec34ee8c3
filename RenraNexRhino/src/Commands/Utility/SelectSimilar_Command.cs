/*
 * Selects the members of the active project that GetSimilarMembers judges similar to one picked
 * reference member. After the pick, the user toggles which properties count in the comparison. The
 * choices are stored in fields on the command instance, so the next run starts from them. Once the
 * prompt loop ends, the fields configure GetSimilarMembers, which compares the reference against
 * the members of every structure, and the matches are selected in the view.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Members;
using RenraNex.Members.Helpers;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNexRhino.Data;
using RenraNexRhino.UI;
using System.Linq;

namespace RenraNexRhino.Commands.Utility
{
    public class SelectSimilar_Command : Command
    {
        /// <summary>
        /// These all start false, so the toggles of the first run start at No. Each later run on
        /// this instance starts from the last confirmed choices.
        /// </summary>
        private bool memberType;
        private bool machine;
        private bool axisLength;
        private bool axisDirection;
        private bool normal;
        private bool priority;
        private bool name;
        private bool structure;
        private bool assembly;

        public SelectSimilar_Command()
        {
            Instance = this;
        }

        public static SelectSimilar_Command Instance { get; private set; }

        public override string EnglishName => "SFSelSimilar";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            string prompt = "Select a member to compare against";

            // The counts passed here are one and one, and only members[0] is used as the
            // reference.
            var result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 1, out var members);

            if (result != Result.Success)
            {
                return result;
            }



            Member referenceMember = members[0].RenraNexObject;


            using (GetOption getOption = new GetOption())
            {

                getOption.AcceptNothing(enable: true);

                // Each toggle starts from the value the previous run stored in its field.
                OptionToggle toggleMemberType = new OptionToggle(this.memberType, "No", "Yes");
                OptionToggle toggleMachine = new OptionToggle(this.machine, "No", "Yes");
                OptionToggle toggleAxisLength = new OptionToggle(this.axisLength, "No", "Yes");
                OptionToggle toggleAxisDirection = new OptionToggle(this.axisDirection, "No", "Yes");
                OptionToggle toggleNormal = new OptionToggle(this.normal, "No", "Yes");
                OptionToggle togglePriority = new OptionToggle(this.priority, "No", "Yes");
                OptionToggle toggleName = new OptionToggle(this.name, "No", "Yes");
                OptionToggle toggleStructure = new OptionToggle(this.structure, "No", "Yes");
                OptionToggle toggleAssembly = new OptionToggle(this.assembly, "No", "Yes");


                getOption.AddOptionToggle("MemberType", ref toggleMemberType);
                getOption.AddOptionToggle("Machine", ref toggleMachine);
                getOption.AddOptionToggle("AxisLength", ref toggleAxisLength);
                getOption.AddOptionToggle("AxisDirection", ref toggleAxisDirection);
                getOption.AddOptionToggle("Normal", ref toggleNormal);
                getOption.AddOptionToggle("Priority", ref togglePriority);
                getOption.AddOptionToggle("Name", ref toggleName);
                getOption.AddOptionToggle("Structure", ref toggleStructure);
                getOption.AddOptionToggle("Assembly", ref toggleAssembly);


                getOption.SetCommandPrompt("PropertiesToConsider");



                // Each option click flips that toggle and shows the prompt again; Enter ends the
                // loop with the current settings.
                while (true)
                {


                    GetResult getResult = getOption.Get();

                    // Escape returns here, before the fields are updated, so a cancelled run keeps
                    // the previous choices.
                    if (getOption.CommandResult() != Result.Success)
                    {
                        return getOption.CommandResult();
                    }

                    if (getResult != GetResult.Option)
                    {
                        break;
                    }
                }


                // The choices are written back to the fields only after the prompt has been
                // confirmed.
                this.memberType =toggleMemberType.CurrentValue;
                this.machine = toggleMachine.CurrentValue;
                this.axisLength = toggleAxisLength.CurrentValue;
                this.axisDirection = toggleAxisDirection.CurrentValue;
                this.normal = toggleNormal.CurrentValue;
                this.priority = togglePriority.CurrentValue;
                this.name = toggleName.CurrentValue;
                this.structure = toggleStructure.CurrentValue;
                this.assembly = toggleAssembly.CurrentValue;


            }

            GetSimilarMembers sim = new GetSimilarMembers();

            sim.IncludeMemberType = memberType;
            sim.IncludeMachine = machine;
            sim.IncludeAxisLength = axisLength;
            sim.IncludeAxisDirection = axisDirection;
            sim.IncludeNormal = normal;
            sim.IncludePriority = priority;
            sim.IncludeName = name;
            sim.IncludeStructure = structure;
            sim.IncludeAssembly = assembly;

            // The candidates span every structure of the active project, not only the reference
            // member's structure.
            var allmembers = RenraNexProject.ActiveProject.Structures.SelectMany(s => s.Members);

            var similars = sim.GetSimilar(referenceMember, allmembers);

            RenraNexRhinoPlugIn.RhinoViewModel.SelectRenraNexObjectsInView(similars);

            // Redraws so the selection change shows on screen.
            RhinoDoc.ActiveDoc.Views.Redraw();

            return Result.Success;
        }
    }


  
}
