/*
 * A template for components that build one base object and let the user add optional decorator
 * inputs after the base inputs. The sealed SolveInstance calls CreateBase and stops with no output
 * on null. Otherwise it passes the object through ApplyDecorators and writes CreateGoo's wrapper
 * to output 0. The variable-parameter members only allow decorator inputs to be added or removed
 * at the end. TryGetParamItem and TryGetParamList address those inputs by decorator index, so
 * derived classes need not offset by BaseInputCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.GH.Core.Params;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.GH.Components;

namespace RenraNexGH.Base
{
    public abstract class DecoratedComponentBase<TObj, TGoo>
        : STUDIOLicensedComponent, IGH_VariableParameterComponent, IDecoratedComponent<TObj, TGoo>
        where TGoo : GH_Goo<TObj>
    {
        // --- Derived classes must implement these ---
        protected abstract int BaseInputCount { get; }
        /// <summary>
        /// CanInsertParameter refuses once Params.Input.Count reaches BaseInputCount plus this
        /// value.
        /// </summary>
        protected abstract int MaxDecoratorCount { get; }
        protected abstract TObj CreateBase(IGH_DataAccess DA);
        protected abstract TGoo CreateGoo(TObj baseObj);
        protected abstract TObj ApplyDecorators(TObj baseObj, IGH_DataAccess DA);
        public abstract IGH_Param CreateParameter(GH_ParameterSide side, int index);

        public DecoratedComponentBase(string name, string nickname, string description,
            string category, string subcategory)
            : base(name, nickname, description, category, subcategory)
        {
        }

        protected sealed override void SolveInstance(IGH_DataAccess DA)
        {
            var baseObj = CreateBase(DA);
            if (baseObj == null)
                return;

            baseObj = ApplyDecorators(baseObj, DA);
            DA.SetData(0, this.CreateGoo(baseObj));
        }

        // --- IGH_VariableParameterComponent ---
        public bool CanInsertParameter(GH_ParameterSide side, int index)
            => side == GH_ParameterSide.Input
               && index == Params.Input.Count
               && Params.Input.Count < BaseInputCount + MaxDecoratorCount;

        /// <summary>
        /// Only the last input can be removed, and never one of the first BaseInputCount. This
        /// keeps decorator slots contiguous.
        /// </summary>
        public bool CanRemoveParameter(GH_ParameterSide side, int index)
            => side == GH_ParameterSide.Input
               && index == Params.Input.Count - 1
               && Params.Input.Count > BaseInputCount;

        public bool DestroyParameter(GH_ParameterSide side, int index)
            => side == GH_ParameterSide.Input && index >= BaseInputCount;

        public void VariableParameterMaintenance() { }

        /// <summary>
        /// Returns the same instance, so a param can be configured inline, for example inside
        /// CreateParameter.
        /// </summary>
        protected static IGH_Param SetupParm(IGH_Param param, string name, string nickName,
            string description, GH_ParamAccess access, bool optional)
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
            // The index counts decorator inputs only. With BaseInputCount 2 and index 1, this
            // reads input 3, which exists only when Params.Input.Count is at least 4.
            var paramIndex = this.BaseInputCount + index;
            if (this.Params.Input.Count - this.BaseInputCount > index)
            {
                var ghVal = new TGhGoo();
                if (DA.GetData(paramIndex, ref ghVal))
                {
                    val = ghVal.Value;
                    // A connected input whose goo holds a null Value still counts as absent.
                    if (val != null )
                        return true;
                }
            }

            // Reached when the slot does not exist, GetData fails or the value is null.
            val = default;
            return false;
        }

        protected bool TryGetParamList<TGhGoo, TVal>(IGH_DataAccess DA, int index, out List<TVal> values)
            where TGhGoo : GH_Goo<TVal>, new()
        {
            var paramIndex = this.BaseInputCount + index;
            if (this.Params.Input.Count - this.BaseInputCount > index)
            {
                var ghVals = new List<TGhGoo>();
                if (DA.GetDataList(paramIndex, ghVals))
                {
                    values = ghVals.Select(x => x.Value).ToList();
                    // A list that arrives empty returns false, the same as a missing slot.
                    if (values.Any())
                        return true;
                }
            }

            // Every false return still hands back a non-null empty list.
            values = new List<TVal>();
            return false;
        }
    }

}
