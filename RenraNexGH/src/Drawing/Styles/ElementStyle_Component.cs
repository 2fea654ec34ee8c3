using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using RenraNex.GH.Drawing.Styles;
using STUDIO.GH.Components;
using STUDIO.Core;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Drawing.Styles
{
    /// <summary>
    /// The canonical source of truth for both parameter names/hints AND
    /// the property assignment lambda. Every iteration in this component references
    /// the same <see cref="ISlotSpec"/> entries — there is no parallel switch statement anywhere.
    /// </summary>
    /// <param name="Name">
    /// Grasshopper input name, e.g. "Style Ref", "Hatch Pattern". Must match the GH input display name exactly.
    /// </param>
    /// <param name="Nick">Grasshopper input nickname, e.g. "SR", "HP". Must match the GH input nickname exactly</param>
    /// <param name="Description">
    /// Make it descriptive, but also make sure to include the units and
    /// on values if applicable.e.g. "Stroke width in units".
    /// </param>
    /// <param name="Category">
    /// Category used to group the parameter in the group's context menu.
    /// </param>
    /// <param name="apply">
    /// Lambda that assigns the typed value onto the built <see cref="ElementStyle"/>.
    /// </param>
    /// <param name="paramFactory">
    /// Optional factory for creating the GH Param if a generic default factory doesn't suit the type (e.g. for specialized parms like AngleUnit).
    /// </param>
    public sealed class Spec<T> : ISlotSpec
    {
        private readonly Action<ElementStyle, T> _apply;
        private readonly Func<IGH_Param> _paramFactory;

        public string Name { get; }
        public string Nick { get; }
        public string Description { get; }
        public string Category { get; }

        public Spec(
            string name,
            string nick,
            string description,
            string category,
            Action<ElementStyle, T> apply,
            Func<IGH_Param> paramFactory = null)
        {
            Name = name;
            Nick = nick;
            Description = description;
            Category = category;
            _apply = apply;
            // A null factory falls back to the type-based default, so every spec can always build
            // a param.
            _paramFactory = paramFactory ?? DefaultParamFactory;
        }

        /// <summary>
        /// Both comparisons ignore case, so a param named "hatch pattern" or nicknamed "hp" still
        /// maps to its slot.
        /// </summary>
        public bool Matches(string nameOrNick) =>
            string.Equals(nameOrNick, Name, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(nameOrNick, Nick, StringComparison.OrdinalIgnoreCase);

        public IGH_Param CreateParam()
        {
            IGH_Param p = _paramFactory();
            p.Name = Name;
            p.NickName = Nick;
            p.Description = Description;
            // Item access and Optional are forced here so that params built by a custom factory
            // follow the same rules as the default ones.
            p.Access = GH_ParamAccess.item;
            p.Optional = true;
            return p;
        }

        public bool TryApply(IGH_DataAccess DA, int ghIndex, ElementStyle style)
        {
            T value = default(T);
            // An unconnected or empty input leaves the style property at the value ElementStyle
            // gives it, instead of writing default(T) onto it.
            if (!DA.GetData(ghIndex, ref value))
                return false;
            _apply(style, value);
            return true;
        }

        private static IGH_Param DefaultParamFactory()
        {
            if (typeof(T) == typeof(string)) return new Grasshopper.Kernel.Parameters.Param_String();
            if (typeof(T) == typeof(double)) return new Grasshopper.Kernel.Parameters.Param_Number();
            if (typeof(T) == typeof(int)) return new Grasshopper.Kernel.Parameters.Param_Integer();
            if (typeof(T) == typeof(Color)) return new Grasshopper.Kernel.Parameters.Param_Colour();
            // Any T outside string, double, int and Color gets a text param, and GetData then has
            // to convert the text into T.
            return new Grasshopper.Kernel.Parameters.Param_String(); // fallback; never expected
        }
    }

    /// <summary>
    /// Static helper so slot declarations read cleanly:
    ///   Spec.For&lt;int&gt;("Z-Index", "ZI", "Draw order (higher draws later).", "General",
    ///                 (s, v) =&gt; s.ZIndex = v);
    /// </summary>
    public static class Spec
    {
        public static Spec<T> For<T>(
            string name,
            string nick,
            string desc,
            string category,          
            Action<ElementStyle, T> apply,
            Func<IGH_Param> paramFactory = null)
        {
            return new Spec<T>(name, nick, desc, category, apply, paramFactory);
}
    }


    /// <summary>
    /// Inputs are not fixed: the set and order of params present on the component decide which
    /// ElementStyle properties get set. A slot's position in _specs is its required input order.
    /// </summary>
    public class ElementStyle_Component : STUDIOLicensedComponent, IGH_VariableParameterComponent
    {
        // ---------------------------------------------------------------
        // To ADD a new slot, append one Spec line. That's the whole change.
        // The GH parameter registration, the assignment, and the context-menu
        // listing all update automatically from this single declaration.
        static readonly ISlotSpec[] _specs = new ISlotSpec[]
        {
            Spec.For<string> ("Style Ref", "SR", "Named style reference.",  "General", (s, v) => s.StyleRef = v),
            Spec.For<string> ("Dimension Style", "DM", "Dimension style ref.", "General", (s, v) => s.DimensionStyleRef = v),
            Spec.For<int> ("Z-Index", "ZI", "Draw order (higher draws later).", "General", (s, v) => s.ZIndex = v),
            Spec.For<string> ("Layer", "LY", "Layer path/name.", "General", (s, v) => s.Layer = v),
            Spec.For<string> ("Dash Pattern", "LT", "Dash pattern/linetype ref.", "Stroke", (s, v) => s.StrokePatternRef = v),
            Spec.For<Color> ("Stroke Color", "SC", "Stroke color.", "Stroke", (s, v) => s.StrokeColor = v),
            Spec.For<double>("Stroke Width", "SW", "Stroke width (model units).", "Stroke", (s, v) => s.StrokeWidth = v),
            Spec.For<Color> ("Fill Color", "FC", "Fill color.", "Fill", (s, v) => s.FillColor = v),
            Spec.For<string> ("Hatch Pattern", "HP", "Hatch pattern name.", "Fill", (s, v) => s.HatchPattern = v),
            Spec.For<double>("Hatch Rotation", "HR", "Hatch rotation (deg).", "Fill", (s, v) => s.HatchRotation = v),
            Spec.For<double>("Hatch Scale", "HS", "Hatch scale.", "Fill", (s, v) => s.HatchScale = v),
        };

        public ElementStyle_Component()
          : base("Element Style", "Style",
                 "Create a style for STUDIO drawing elements",
                 "RenraNex.Drawings", "Styles")
        { }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("FFB2F54F-E1C8-486C-A565-531210B73E74");
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager p) { /** LEAVE EMPTY **/ }
        protected override void RegisterOutputParams(GH_OutputParamManager p)
        {
            p.AddParameter(
                new ElementStyle_Param(),
                "Element Style",
                "S",
                "Element Style",
                GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            ElementStyle style = new ElementStyle();

            // Only inputs whose name matches a spec are read. Inputs that match nothing are
            // skipped.
            foreach (var (slotIndex, param) in EnumeratePresentSlots())
            {
                // Map slot -> current GH input index (list shifts as we add/remove).
                int ghIndex = Params.Input.IndexOf(param);
                // This guard skips a param that is no longer among the inputs.
                if (ghIndex < 0) continue;

                _specs[slotIndex].TryApply(DA, ghIndex, style);
            }

            DA.SetData(0, new GH_ElementStyle(style));
        }

        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            if (side != GH_ParameterSide.Input) return false;

            // Empty input list: only index 0 is valid.
            if (Params.Input.Count == 0) return true;

            // This holds the sorted _specs indices of present slots. Example: when Z-Index(2) and
            // Stroke Color(5) are present, this is [2,5].
            var present = PresentSlotIndices().OrderBy(x => x).ToList();

            // Past the end: we can append if the last present slot isn't the
            // last defined slot.
            if (index >= present.Count)
                return present.Last() < _specs.Length - 1;

            // In the middle/front: the slot at this GH position must have at
            // least one undefined slot immediately before it in _specs order.
            if (index == 0)
                return present.First() > 0;

            // Example: with [2,5] and index 1, 5-2 = 3 > 1, so slots 3 and 4 are free to insert.
            return present[index] - present[index - 1] > 1;
        }

        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            return side == GH_ParameterSide.Input && index >= 0 && index < Params.Input.Count;
        }

        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            var present = PresentSlotIndices().OrderBy(x => x).ToList();

            // Appending: use the spec just after the last present one.
            if (index >= present.Count)
            {
                // Appending after the last defined slot would index past _specs.
                // CanInsertParameter refuses that case first.
                int next = present.Count > 0 ? present.Last() + 1 : 0;
                return _specs[next].CreateParam();
            }

            // Inserting mid-list: use the spec that sits immediately before
            // the one currently at this index. CanInsertParameter guarantees
            // such a slot exists.
            int beforeSlot = index == 0 ? 0 : present[index - 1] + 1;
            return _specs[beforeSlot].CreateParam();
        }

        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            // Removing a param from Params.Input is all that's needed; the
            // presence of each optional param is re-derived from names in
            // VariableParameterMaintenance.
            return true;
        }

        public void VariableParameterMaintenance()
        {
            foreach (var (slotIndex, p) in EnumeratePresentSlots())
            {
                var spec = _specs[slotIndex];
                // The name and nick are reset from the spec, so a user rename comes back to the
                // canonical label. That keeps FindSlotIndex matching on later solves.
                p.Name = spec.Name;
                p.NickName = spec.Nick;
                p.Description = spec.Description;
                p.Access = GH_ParamAccess.item;
                p.Optional = true;
            }

            // Unmatched params are left out of this list, so the rebuild below drops them from the
            // inputs.
            var ordered = EnumeratePresentSlots().OrderBy(t => t.Item1).Select(t => t.Item2).ToList();
            if (!IsSameOrder(Params.Input, ordered))
            {
                // A full unregister and re-register is the way this code reorders inputs. It runs
                // only when the order differs, which avoids a needless parameter-change event.
                foreach (var p in Params.Input.ToList()) Params.UnregisterInputParameter(p);
                foreach (var p in ordered) Params.RegisterInputParam(p);
                Params.OnParametersChanged();
            }
        }


        private IEnumerable<(int slotIndex, IGH_Param param)>
            EnumeratePresentSlots()
        {
            foreach (var p in Params.Input)
            {
                int slot = FindSlotIndex(p);
                if (slot >= 0) yield return (slot, p);
            }
        }

        private HashSet<int> PresentSlotIndices() =>
            EnumeratePresentSlots().Select(t => t.slotIndex).ToHashSet();

        /// <summary>Order-sensitive reference equality between two lists.</summary>
        private static bool IsSameOrder(
            IList<IGH_Param> a, IList<IGH_Param> b)
        {
            if (a.Count != b.Count) return false;
            for (int i = 0; i < a.Count; i++)
                if (!ReferenceEquals(a[i], b[i])) return false;
            return true;
        }

        /// <summary>
        /// Returns the _specs index whose name or nickname matches p, or -1.
        /// A param that matches nothing is one the user has manually added;
        /// untouched by maintenance (even though it's in our inputs).
        /// </summary>
        private static int FindSlotIndex(IGH_Param p)
        {
            // Only Name is tested, but Matches accepts a nickname too, so a param whose Name is a
            // nick like "SC" still resolves.
            string name = p.Name ?? string.Empty;
            for (int i = 0; i < _specs.Length; i++)
                if (_specs[i].Matches(name)) return i;
            return -1;
        }


        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            var addAllItem = new ToolStripMenuItem("Add All Inputs");
            addAllItem.Click += (s, e) => AddCategoryParameters("All");
            menu.Items.Add(addAllItem);

            var removeAllParamsItem = new ToolStripMenuItem("Remove All Inputs");
            removeAllParamsItem.Click += (s, e) => RemoveAllParameters();
            menu.Items.Add(removeAllParamsItem);

            menu.Items.Add(new ToolStripSeparator());

            var generalItem = new ToolStripMenuItem("Add All General Inputs");
            generalItem.Click += (s, e) => AddCategoryParameters("General");
            menu.Items.Add(generalItem);

            var strokeItem = new ToolStripMenuItem("Add All Stroke Inputs");
            strokeItem.Click += (s, e) => AddCategoryParameters("Stroke");
            menu.Items.Add(strokeItem);

            var fillItem = new ToolStripMenuItem("Add All Fill Inputs");
            fillItem.Click += (s, e) => AddCategoryParameters("Fill");
            menu.Items.Add(fillItem);
        }

        private void AddCategoryParameters(string category)
        {
            // The solution is expired before and after the change, and the undo record is taken
            // before any param is added.
            ExpireSolution(true);

            var existing = new HashSet<int>(
                EnumeratePresentSlots().Select(t => t.slotIndex));

            RecordUndoEvent($"Add {category} parameters");

            for (int i = 0; i < _specs.Length; i++)
            {
                var spec = _specs[i];
                if (category != "All" && spec.Category != category) continue;
                // Slots that are already present are skipped, so running the command twice adds no
                // duplicate inputs.
                if (existing.Contains(i)) continue;

                IGH_Param p = spec.CreateParam();
                // The spec index is used as the insert position. That keeps _specs order only
                // while the present slots up to i fill 0..i-1 with no gaps. Otherwise
                // VariableParameterMaintenance fixes the order.
                Params.RegisterInputParam(p, i);
            }

            Params.OnParametersChanged();
            ExpireSolution(true);
        }

        private void RemoveAllParameters()
        {
            ExpireSolution(true);
            RecordUndoEvent("Remove all parameters");

            // The inputs are copied first because unregistering changes Params.Input while it is
            // being walked.
            var toRemove = new List<IGH_Param>(Params.Input);
            foreach (var p in toRemove)
                Params.UnregisterInputParameter(p);

            Params.OnParametersChanged();
            ExpireSolution(true);
        }
    }
}
