/*
 * Provides a base for components that build one object from a fixed block of leading inputs and
 * then let the user append optional "decorator" inputs, up to a cap. SolveInstance is sealed and
 * always runs the same sequence: CreateBase, stop on null, ApplyDecorators, then CreateGoo to
 * output 0. The variable-parameter rules only allow inputs to be added or removed at the end, so
 * the input count stays between BaseInputCount and BaseInputCount + MaxDecoratorCount.
 * TryGetParamItem and TryGetParamList address decorator inputs by an index counted from the first
 * decorator slot.
 */
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.GH.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNex.GH.Base
{
    public abstract class DecoratedComponentBase<TObj, TGoo> : STUDIOLicensedComponent, IGH_VariableParameterComponent, IDecoratedComponent<TObj, TGoo>
        where TGoo : GH_Goo<TObj>
    {
        protected abstract int BaseInputCount { get; }
        protected abstract int MaxDecoratorCount { get; }

        protected abstract TObj CreateBase(IGH_DataAccess DA);
        protected abstract TGoo CreateGoo(TObj baseObj);
        protected abstract TObj ApplyDecorators(TObj baseObj, IGH_DataAccess DA);


        public DecoratedComponentBase(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }

        protected sealed override void SolveInstance(IGH_DataAccess DA)
        {
            var baseObj = CreateBase(DA);
            // A null base leaves output 0 unset, and the decorators are skipped.
            if (baseObj == null) { return; }
            baseObj = ApplyDecorators(baseObj, DA);
            DA.SetData(0, CreateGoo(baseObj));
        }

        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            // Inputs can only be appended at the end. For example, with BaseInputCount 2 and
            // MaxDecoratorCount 3, an insert at index Count is allowed while Count is below 5.
            return side == GH_ParameterSide.Input &&
                   index == Params.Input.Count &&
                   Params.Input.Count < BaseInputCount + MaxDecoratorCount;
        }

        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            // Only the last input can go, and never one of the base inputs. With BaseInputCount 2,
            // a component that has 2 inputs cannot shrink.
            return side == GH_ParameterSide.Input &&
                   index == Params.Input.Count - 1 &&
                   Params.Input.Count > BaseInputCount;
        }

        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            return side == GH_ParameterSide.Input && index >= BaseInputCount;
        }

        public void VariableParameterMaintenance()
        {

        }

        public abstract IGH_Param CreateParameter(GH_ParameterSide side, int index);

        /// <summary>
        /// Returns the same parameter so CreateParameter overrides can configure and return it in
        /// one call. Decorators default to optional.
        /// </summary>
        protected static IGH_Param SetupParm(IGH_Param param, string name, string nickName, string description, GH_ParamAccess access, bool optional = true)
        {
            param.Name = name;
            param.NickName = nickName;
            param.Description = description;
            param.Access = access;
            param.Optional = optional;
            return param;
        }

        protected bool TryGetParamItem<TGhGoo, TVal>(IGH_DataAccess DA, int index, out TVal val)
            where TGhGoo : GH_Goo<TVal>, new()
        {
            // The index is relative to the decorators. With BaseInputCount 2 and one decorator
            // present (Count 3), index 0 reads input 2, and index 1 returns false with a default
            // value.
            if (Params.Input.Count - BaseInputCount <= index)
            {
                val = default(TVal);
                return false;
            }
            var goo = new TGhGoo();
            // A goo that arrives with a null Value counts as missing.
            if (!DA.GetData(BaseInputCount + index, ref goo) || goo.Value == null)
            {
                val = default(TVal);
                return false;
            }
            val = goo.Value;
            return true;
        }

        protected bool TryGetParamList<TGhGoo, TVal>(IGH_DataAccess DA, int index, out List<TVal> values)
            where TGhGoo : GH_Goo<TVal>, new()
        {
            if (Params.Input.Count - BaseInputCount <= index)
            {
                values = new List<TVal>();
                return false;
            }
            var goo = new List<TGhGoo>();
            // Both failure paths return an empty list rather than null, so callers can iterate
            // without checks.
            if (!DA.GetDataList(BaseInputCount + index, goo) || !goo.Any())
            {
                values = new List<TVal>();
                return false;
            }
            values = goo.Select(x => x.Value).ToList();
            return true;
        }
    }
}
