/*
 * Wraps a subclass-defined change as a Grasshopper component. It reads an optional object,
 * duplicates it, runs the change on the copy between the BeforeApplyChange and AfterApplyChange
 * hooks, and outputs the changed copy with the change itself. Subclasses supply the change and the
 * copy, and may add inputs and outputs starting at InOffset and OutOffset.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.Commands;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;

namespace RenraNex.GH.Core.Components.Changes
{
    public abstract class ChangeComponentBase<TObj,TGoo,TParam> : STUDIOLicensedComponent
        where TObj : class
        where TGoo : GH_Goo<TObj>, new()
        where TParam : GH_Param<TGoo>, new()
    {
        /// <summary>
        /// Set after the object input is registered, so it is 1 and marks the index of the first
        /// subclass input.
        /// </summary>
        protected int InOffset { get; private set; }
        /// <summary>
        /// Set after the object and Change outputs, so it is 2, the index of the first subclass
        /// output.
        /// </summary>
        protected int OutOffset { get; private set; }

        protected virtual string ObjectName => typeof(TObj).Name;
        /// <summary>
        /// For example, an object type named Variable gives "V".
        /// </summary>
        protected virtual string ObjectNickname => ObjectName.Substring(0,1);
        protected virtual string ObjectDescription => ObjectName;

        public ChangeComponentBase(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }


        #region Virtual methods
        protected virtual void BeforeApplyChange(TObj obj) { }

        protected virtual void AfterApplyChange(TObj obj) { }

        protected virtual void RegisterChangeInputParams(GH_InputParamManager pManager) { }

        protected virtual void RegisterChangeOutputParams(GH_OutputParamManager pManager) { }

        protected virtual void SetChangeOutputs(IGH_DataAccess DA, IChange<TObj> change, TObj newObject) { }
        #endregion

        #region abstract methods
        protected abstract IChange<TObj> GetChange(IGH_DataAccess DA);

        protected abstract TObj DuplicateObject(TObj original);

        #endregion

        protected sealed override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new TParam(),ObjectName, ObjectNickname, ObjectDescription, GH_ParamAccess.item);
            // Optional so the component still runs, and still outputs the change, when no object
            // is connected.
            pManager[0].Optional = true;
            InOffset = pManager.ParamCount;

            RegisterChangeInputParams(pManager);
        }

        protected sealed override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new TParam(), ObjectName, ObjectNickname, ObjectDescription, GH_ParamAccess.item);
            pManager.AddParameter(new Change_Param(), "Change", "C", "Change", GH_ParamAccess.item);
            OutOffset = pManager.ParamCount;

            RegisterChangeOutputParams(pManager);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {

            //1. Declare placeholder variables and assign initial invalid data.
            var inputGoo = new TGoo();

            DA.GetData(0, ref inputGoo);
            // A null from GetChange becomes a NoChange, so the Change output is always filled.
            var change = GetChange(DA) ?? new NoChange();

            //GH_Goo/goo and .Value are two different beast. Goo is for GH. The point is just to have .Value, which is the actually object/class data.
            TObj? DuplicateObject_If_Exist(GH_Goo<TObj>? gh_Value)
            {
                // A null goo or a goo with a null Value gives null, which skips the apply step
                // below.
                var value = gh_Value?.Value;
                if (value == null) return null;

                // The change is applied to the copy made by the subclass, not to the input value.
                return DuplicateObject(value);
            }

            var newObj = DuplicateObject_If_Exist(inputGoo);
            if (newObj != null)
            {

                // The hooks run on the same copy, strictly before and after Apply.
                BeforeApplyChange(newObj);
                change.Apply(newObj);
                AfterApplyChange(newObj);

                var outputGoo = new TGoo() { Value = newObj };
                // Without an input object, output 0 is left unset.
                DA.SetData(0, outputGoo);
            }

            DA.SetData(1, new GH_Change(change));
            // newObj may be null here when no object was given, so overrides must handle that.
            SetChangeOutputs(DA, change, newObj);
        }
    }
}
