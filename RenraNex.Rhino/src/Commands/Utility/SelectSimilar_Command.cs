/*
 * Selects, in the Rhino views, the members that are similar to one picked member. The user picks
 * one reference member, then switches property toggles in a repeated option prompt until Enter is
 * pressed. The accepted toggles are copied back into fields so they carry over to the next run.
 * The flags fill a GetSimilarMembers object, which compares the reference against the members of
 * every structure in the active project. Its result is then selected and the views are redrawn.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Members;
using RenraNex.Members.Helpers;
using RenraNex.Projects;
using RenraNex.Rhino.Core;
using RenraNex.Rhino.Data;
using System.Linq;

namespace RenraNex.Rhino.Commands.Utility
{
    using Member = RenraNex.Members.Member;
  public class SelectSimilar_Command : Command
  {
    /// <summary>
    /// Choices are kept in fields, so the toggles start at the values used last time the command
    /// ran.
    /// </summary>
    private bool memberType = false;
    private bool machine = false;
    private bool axisLength = false;
    private bool axisDirection = false;
    private bool normal = false;
    private bool priority = false;
    private bool name = false;
    private bool structure = false;
    private bool assembly = false;

    public SelectSimilar_Command()
    {
      // The static Instance points at the most recently constructed command object.
      Instance = this;
    }

    public static SelectSimilar_Command Instance { get; private set; }

    public override string EnglishName => "SFSelSimilar";

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      var prompt = "Select a member to compare against";

      // Exactly one reference member is picked.
      var result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 1, out var members);

      if (result != Result.Success)
        return result;

      using (var go = new GetOption())
      {
        // Accepting nothing makes Enter return GetResult.Nothing, which ends the option loop
        // below.
        go.AcceptNothing(true);

        var optMemberType = new OptionToggle(memberType, "No", "Yes");
        // The toggle is registered by ref, so each option click updates its CurrentValue, which is
        // read once the loop ends.
        go.AddOptionToggle("MemberType", ref optMemberType);

        var optMachine = new OptionToggle(machine, "No", "Yes");
        go.AddOptionToggle("Machine", ref optMachine);

        var optAxisLength = new OptionToggle(axisLength, "No", "Yes");
        go.AddOptionToggle("AxisLength", ref optAxisLength);

        var optAxisDirection = new OptionToggle(axisDirection, "No", "Yes");
        go.AddOptionToggle("AxisDirection", ref optAxisDirection);

        var optNormal = new OptionToggle(normal, "No", "Yes");
        go.AddOptionToggle("Normal", ref optNormal);

        var optPriority = new OptionToggle(priority, "No", "Yes");
        go.AddOptionToggle("Priority", ref optPriority);

        var optName = new OptionToggle(name, "No", "Yes");
        go.AddOptionToggle("Name", ref optName);

        var optStructure = new OptionToggle(structure, "No", "Yes");
        go.AddOptionToggle("Structure", ref optStructure);

        var optAssembly = new OptionToggle(assembly, "No", "Yes");
        go.AddOptionToggle("Assembly", ref optAssembly);

        go.SetCommandPrompt("PropertiesToConsider");

        GetResult getResult = GetResult.Nothing;

        // Each option click updates its toggle and prompts again; Enter accepts the current set,
        // and a cancel leaves the command before the saved choices change.
        do
        {
          getResult = go.Get();

          // Escape or another cancellation gives a non-success command result, which is returned
          // as is, so nothing gets selected.
          if (go.CommandResult() != Result.Success)
            return go.CommandResult();

        } while (getResult != GetResult.Nothing && getResult == GetResult.Option);

        // The fields are saved only after Enter, so a cancelled run keeps the earlier choices.
        memberType = optMemberType.CurrentValue;
        machine = optMachine.CurrentValue;
        axisLength = optAxisLength.CurrentValue;
        axisDirection = optAxisDirection.CurrentValue;
        normal = optNormal.CurrentValue;
        priority = optPriority.CurrentValue;
        name = optName.CurrentValue;
        structure = optStructure.CurrentValue;
        assembly = optAssembly.CurrentValue;
      }

      // Exactly one member was requested, so a successful pick leaves the reference member at
      // index 0.
      Member targetMember = members[0].RenraNexObject;

      // Each Include flag copies one accepted toggle, and only these flags decide which properties
      // take part in the comparison.
      var similarityParms = new GetSimilarMembers
      {
        IncludeMemberType = memberType,
        IncludeMachine = machine,
        IncludeAxisLength = axisLength,
        IncludeAxisDirection = axisDirection,
        IncludeNormal = normal,
        IncludePriority = priority,
        IncludeName = name,
        IncludeStructure = structure,
        IncludeAssembly = assembly
      };


      // Candidates come from every structure in the active project, not only the objects shown.
      var allMembers = RenraNexProject.ActiveProject.Structures.SelectMany(s => s.Members);
      // The reference member is passed along with the full candidate set, and whatever GetSimilar
      // returns is what gets selected.
      var similarMembers = similarityParms.GetSimilar(targetMember, allMembers);

      RenraNexRhinoPlugIn.RhinoViewModel.SelectRenraNexObjectsInView(similarMembers);
      // Redraw makes the new selection visible, and it acts on the active document rather than on
      // the doc argument.
      RhinoDoc.ActiveDoc.Views.Redraw();
      return Result.Success;
    }
  }
}
