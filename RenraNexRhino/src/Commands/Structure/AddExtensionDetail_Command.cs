/*
 * Adds extension details to every structure that owns at least one selected member, at the points,
 * curves and planar surfaces the user picks. The user first picks members. A loop then shows a
 * fresh intersection-geometry prompt on each pass, and option picks update the instance fields
 * until objects are picked. Each picked object becomes an intersector. One setup is built per
 * intersector from the current fields, and the same setup list goes to one AddExtensionDetail per
 * distinct structure, wrapped in a CompositeCommand.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Projects;
using RenraNex.Stud.ConnectionTypes.Extendable;
using RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters;
using RenraNex.Stud.Functions.AddExtendableDetails;
using RenraNex.Stud.MemberTypes;
using RenraNexRhino;
using RenraNexRhino.Data;
using RenraNexRhino.Extensions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNexRhino.Commands.Structure
{
    public class AddExtensionDetail_Command : RenraNexRhinoCommand
    {
        /// <summary>
        /// Remembered option choices, held on the command instance so they carry over between
        /// prompt passes and later runs of the same instance.
        /// </summary>
        private StudExtendableConnectionType? _connectionType;
        private StudMemberType? _memberType;
        private StudExtendableAxisAdjuster? _axisAdjuster;
        private bool _reverse = false;

        public AddExtensionDetail_Command() => Instance = this;

        public static AddExtensionDetail_Command Instance { get; private set; }

        public override string EnglishName => "SFAddExtensionDetail";

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            // On a failed or cancelled pick, the picker's own result is returned and no command is
            // built.
            if (!TryGetSelectedMembers(out List<RhinoControlBinding<Member, CurveObject, MemberData>> bindings, out Result result))
                return result;

            // The GetObject is rebuilt on each pass so option labels, such as the axis adjuster
            // name, show the latest choices.
            while (true)
            {
                GetObject go = CreateGetIntersectors(out OptionState state);

                // Minimum 1 and maximum 0 lets the user pick any number of objects, with at least
                // one.
                GetResult get = go.GetMultiple(1, 0);

                // A cancel, or any non-success command result, returns that result with command
                // still null.
                if (get == GetResult.Cancel || go.CommandResult() != Result.Success)
                    return go.CommandResult();

                if (get == GetResult.Object)
                {
                    // Fails when none of the picked objects gives a usable intersector.
                    if (!TryCreateIntersectors(go, out List<IMemberIntersector> intersectors))
                        return Result.Failure;

                    command = CreateCompositeCommand(bindings.Select(b => b.RenraNexObject).ToList(), intersectors);
                    break;
                }

                // Any result other than Object or Option leaves the loop with command still null.
                if (get != GetResult.Option)
                    break;

                HandleOptionChange(go, state);
            }

            return Result.Success;
        }

        private bool TryGetSelectedMembers(out List<RhinoControlBinding<Member, CurveObject, MemberData>> bindings, out Result result)
        {
            string prompt = "Select at least one member from each structure to add detail to";

            // Minimum 1 and maximum 0 allows any number of members, with at least one; only their
            // structures matter later.
            result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out bindings);
            if (result != Result.Success) return false;

            foreach (RhinoControlBinding<Member, CurveObject, MemberData> binding in bindings)
                binding.ControlObject.Select(false);

            return true;
        }

        private GetObject CreateGetIntersectors(out OptionState state)
        {
            GetObject go = new GetObject();
            // Only these object types can be picked; TryCreateIntersectors then keeps points,
            // convertible curves and planar surfaces.
            go.GeometryFilter = ObjectType.Point | ObjectType.Curve | ObjectType.Surface;
            go.SetCommandPrompt("Please select intersection geometry. Detail can be applied at point, curve, and/or plane intersections.");

            state = new OptionState();

            // Only stud member types whose section is Extension are offered.
            List<StudMemberType> memberTypes = RenraNexProject.ActiveProject.MemberTypes
                .OfType<StudMemberType>()
                .Where(mt => mt.Section == StudSection.Extension)
                .ToList();
            state.MemberTypes = memberTypes;
            // Defaults while no type of this project is chosen yet. If the project has no extension
            // member types this is null, and IndexOf then gives -1 as the list's current index.
            if (!memberTypes.Contains(_memberType)) _memberType = memberTypes.FirstOrDefault();
            // Rhino option list entries must be plain alphanumeric words, so names are stripped;
            // the returned option index is stored so HandleOptionChange can recognise this list.
            state.MemberTypeIndex = go.AddOptionList("ExtensionMemberType", memberTypes.Select(t => RemoveSpecialCharacters(t.Name)), memberTypes.IndexOf(_memberType));

            List<StudExtendableConnectionType> studExtendableConnectionTypes = RenraNexProject.ActiveProject.ConnectionTypes
                .OfType<StudExtendableConnectionType>()
                .ToList();
            state.ConnectionTypes = studExtendableConnectionTypes;
            // Same fallback as for member types: the first project type, or null when there are
            // none.
            if (!studExtendableConnectionTypes.Contains(_connectionType)) _connectionType = studExtendableConnectionTypes.FirstOrDefault();
            state.ConnectionTypeIndex = go.AddOptionList("ExtensionConnectionType", studExtendableConnectionTypes.Select(t => RemoveSpecialCharacters(t.Name)), studExtendableConnectionTypes.IndexOf(_connectionType));

            // A plain option whose label shows the current adjuster, e.g.
            // "AxisAdjuster_SetLength48"; picking it opens the adjuster sub-prompt.
            state.AxisAdjusterIndex = go.AddOption("AxisAdjuster_" + GetAxisAdjusterName());

            // The toggle starts from the last chosen reverse value.
            var toggle = new OptionToggle(_reverse, "False", "True");
            state.ReverseToggle = toggle;
            state.ReverseOptionIndex = go.AddOptionToggle("Reverse", ref toggle);

            return go;
        }

        /// <summary>
        /// Holds the option indices returned by one GetObject together with the lists they index;
        /// it is valid only for the prompt it was built with.
        /// </summary>
        private class OptionState
        {
            public List<StudMemberType> MemberTypes;
            public int MemberTypeIndex;
            public List<StudExtendableConnectionType> ConnectionTypes;
            public int ConnectionTypeIndex;
            public int AxisAdjusterIndex;
            public int ReverseOptionIndex;
            public OptionToggle ReverseToggle;
        }

        /// <summary>
        /// Maps the picked option back to a field, using the list index into the same list the
        /// option entries were built from.
        /// </summary>
        private void HandleOptionChange(GetObject go, OptionState state)
        {
            CommandLineOption option = go.Option();
            if (option.Index == state.MemberTypeIndex)
                _memberType = state.MemberTypes[option.CurrentListOptionIndex];
            else if (option.Index == state.ConnectionTypeIndex)
                _connectionType = state.ConnectionTypes[option.CurrentListOptionIndex];
            else if (option.Index == state.AxisAdjusterIndex)
                _axisAdjuster = PromptForAxisAdjuster();
            else if (option.Index == state.ReverseOptionIndex)
                _reverse = state.ReverseToggle.CurrentValue;
        }


        /// <summary>
        /// Returns the previous adjuster if the type prompt does not return an option, and null for
        /// None. A cancel inside the SetLength or SetOverlap sub-prompt also gives null, which
        /// clears any earlier adjuster. Any other result accepts the shown value, with defaults of
        /// 48 for length and 12 for overlap.
        /// </summary>
        private StudExtendableAxisAdjuster? PromptForAxisAdjuster()
        {
            GetOption adjusterTypeExample = new GetOption();
            adjusterTypeExample.SetCommandPrompt("Axis Adjuster Type");

            int setLengthIndex = adjusterTypeExample.AddOption("SetLength");
            int setOverlapIndex = adjusterTypeExample.AddOption("SetOverlap");
            adjusterTypeExample.AddOption("None");

            if (adjusterTypeExample.Get() != GetResult.Option)
                return _axisAdjuster;

            int index = adjusterTypeExample.Option().Index;
            if (index == setLengthIndex)
            {
                GetOption go = new GetOption();
                go.SetCommandPrompt("Set Rib Length Axis Adjuster");
                OptionDouble value = new OptionDouble(48);
                go.AddOptionDouble("Length", ref value, "Rib Length");

                // A single Get lets the user change the value once; Enter or any other non-cancel
                // result keeps the current value.
                if (go.Get() != GetResult.Cancel)
                    return new SetLength(value.CurrentValue);
                return null;
            }
            else if (index == setOverlapIndex)
            {
                GetOption go = new GetOption();
                go.SetCommandPrompt("Set Overlap Length Axis Adjuster");
                OptionDouble value = new OptionDouble(12);
                go.AddOptionDouble("Overlap", ref value, "Rib Overlap");

                if (go.Get() != GetResult.Cancel)
                    return new SetOverlap(value.CurrentValue);
                return null;
            }
            return null;
        }

        /// <summary>
        /// Tries each picked object as a point, then a curve, then a surface, and takes the first
        /// that matches. Returns true only if at least one intersector was made.
        /// </summary>
        private bool TryCreateIntersectors(GetObject go, out List<IMemberIntersector> intersectors)
        {
            intersectors = new List<IMemberIntersector>();

            foreach (ObjRef objRef in go.Objects())
            {
                Point point = objRef.Point();
                if (point != null)
                {
                    intersectors.Add(new PointMemberIntersector(point.Location.ToStudioPoint3d()));
                    continue;
                }

                Curve c = objRef.Curve();
                if (c != null)
                {
                    // A curve whose conversion throws is skipped; the other picked objects are
                    // still used.
                    try
                    {
                        intersectors.Add(new CurveMemberIntersector(c.ToStudioCurve()));
                        continue;
                    }
                    catch
                    {
                        continue;
                    }
                }

                Surface surface = objRef.Surface();
                if (surface != null)
                {
                    // Surfaces that are not planar are dropped silently.
                    if (surface.TryGetPlane(out Plane p))
                        intersectors.Add(new PlaneMemberIntersector(p.ToStudioPlane()));
                    continue;
                }
            }

            return intersectors.Count > 0;
        }

        /// <summary>
        /// Every setup uses the options as they are now. Example: 3 members in 2 structures with 2
        /// intersectors give 2 AddExtensionDetail commands, each sharing the same 2 setups.
        /// </summary>
        private ICommand CreateCompositeCommand(List<Member> members, List<IMemberIntersector> intersectors)
        {
            List<ExtendableDetailSetup> setups = intersectors
                .Select(i => new ExtendableDetailSetup(_connectionType, _memberType, i, new TrueCondition<Member>(), _axisAdjuster, _reverse))
                .ToList();
            var commands = members
                .Select(m => m.Structure)
                .Distinct()
                .Select(s => s.Id)
                .Select(id => new AddExtensionDetail(id, setups))
                .ToList<ICommand>();
            return new CompositeCommand(commands);
        }

        /// <summary>
        /// Builds the option label text. The culture's decimal separator becomes "_" to keep the
        /// name option-safe, e.g. length 48.5 with "." gives "SetLength48_5".
        /// </summary>
        private string GetAxisAdjusterName()
        {
            switch (_axisAdjuster)
            {
                case SetLength setLength:
                    return $"SetLength{setLength.Length}".Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "_");
                case SetOverlap setOverlap:
                    return $"SetOverlap{setOverlap.Overlap}".Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "_");
                default:
                    return "None";
            }
        }

        private string RemoveSpecialCharacters(string input)
        {
            // Keeps only letters and digits, e.g. "2x4 Stud" becomes "2x4Stud".
            return new string(input.Where(char.IsLetterOrDigit).ToArray());
        }
    }
}
