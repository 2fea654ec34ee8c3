using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using STUDIO.GH.Components;

namespace RenraNexGH.Regions
{
    /// <summary>
    /// Base class for components that build up a base element with additional optional decorators (e.g., strategies, booleans).
    /// </summary>
    /// <typeparam name="TStrategy">The element that is built and then decorated.</typeparam>
    /// <typeparam name="TGoo">The packaged element (must inherit GH_Goo&lt;TStrategy&gt;).</typeparam>
    public abstract class DecoratedComponentBase<TStrategy, TGoo> : STUDIOLicensedComponent, IGH_VariableParameterComponent
    where TGoo : GH_Goo<TStrategy>
    {
        public DecoratedComponentBase(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }

        /// <summary>
        /// Create your base element from the fixed inputs.
        /// </summary>
        protected abstract TStrategy CreateBase(IGH_DataAccess DA);

        /// <summary>
        /// Create your base goo.
        /// </summary>
        protected abstract TGoo CreateGoo(TStrategy baseObj);

        /// <summary>
        /// Apply all optional decorators (if provided) to the base.
        /// Implement your chain of Add/Subtract/others calls here.
        /// </summary>
        protected abstract TStrategy ApplyDecorators(TStrategy baseStrategy, IGH_DataAccess DA);

        /// <summary>
        /// How many fixed required inputs you have (un-optional ones).
        /// </summary>
        protected abstract int BaseInputCount { get; }
        /// <summary>
        /// Upper bound on optional inputs; the input count never exceeds BaseInputCount plus this
        /// value.
        /// </summary>
        protected abstract int MaxDecoratorCount { get; }
        public abstract IGH_Param CreateParameter(GH_ParameterSide side, int index);
        /// <summary>
        /// Sealed so every subclass follows the same build, decorate, output order; output 0 must
        /// hold the goo.
        /// </summary>
        protected sealed override void SolveInstance(IGH_DataAccess DA)
        {
            // 1) build base
            var baseObj = CreateBase(DA);
            // A null base stops the solve before decorating, so ApplyDecorators never receives
            // null and output 0 is left unset.
            if (baseObj == null)
                return;

            // 2) decorate
            baseObj = ApplyDecorators(baseObj, DA);

            // 3) output
            DA.SetData(0, CreateGoo(baseObj));
        }

        //
        // --- Variable Inputs (IGH_VariableParameterComponent) ---
        //
        public bool CanInsertParameter(GH_ParameterSide side, int index)
            => side == GH_ParameterSide.Input
               && index == Params.Input.Count                 // only at end
               && Params.Input.Count < BaseInputCount + MaxDecoratorCount;

        /// <summary>
        /// Inputs are removed only from the end, and never below BaseInputCount, so fixed inputs
        /// keep their indices.
        /// </summary>
        public bool CanRemoveParameter(GH_ParameterSide side, int index)
            => side == GH_ParameterSide.Input
               && index == Params.Input.Count - 1             // only last
               && Params.Input.Count > BaseInputCount;

        /// <summary>
        /// Only decorator inputs may be destroyed; indices below BaseInputCount are the fixed
        /// inputs.
        /// </summary>
        public bool DestroyParameter(GH_ParameterSide side, int index)
            => side == GH_ParameterSide.Input && index >= BaseInputCount;

        public void VariableParameterMaintenance() { }

        protected static IGH_Param SetupParm(IGH_Param param, string name, string nickName, string description, GH_ParamAccess access, bool optional)
        {
            param.Name = name; param.NickName = nickName; 
            param.Description = description;
            param.Access = access; param.Optional = optional;
            return param;
        }

        /// <summary>
        /// The index counts from the first decorator input, so 0 reads input BaseInputCount. With 3
        /// base inputs and 1 decorator present, index 1 fails because 4 - 3 is not greater than 1.
        /// </summary>
        protected bool TryGetParamItem<TGhGoo, TVal>(IGH_DataAccess DA, int index, out TVal val) where TGhGoo : GH_Goo<TVal>, new()
        {
            // Skips inputs the user has not added yet, so reading an absent decorator is not an
            // error.
            if (Params.Input.Count - BaseInputCount > index)
            {
                TGhGoo ghVal = new TGhGoo();
                if (DA.GetData(BaseInputCount + index, ref ghVal))
                {
                    val = ghVal.Value;
                    // A goo that wraps null counts as not supplied.
                    if (val != null) return true;
                }
            }
            val = default(TVal); return false;
        }

        /// <summary>
        /// Same offset rule as TryGetParamItem, but for list inputs; an empty list counts as not
        /// supplied.
        /// </summary>
        protected bool TryGetParamList<TGhGoo, TVal>(IGH_DataAccess DA, int index, out List<TVal> values) where TGhGoo : GH_Goo<TVal>, new()
        {
            if (Params.Input.Count - BaseInputCount > index)
            {
                List<TGhGoo> ghVals = new List<TGhGoo>();
                if (DA.GetDataList(BaseInputCount + index, ghVals))
                {
                    values = ghVals.Select(x => x.Value).ToList();
                    if (values.Any()) return true;
                }
            }
            // On failure the out list is empty rather than null, so callers can iterate without
            // checks.
            values = new List<TVal>(); return false;
        }
    }
}
