/*
 * Generic base for components that take one object, copy it, apply a change to the copy, and
 * output both the copy and the change. Input 0 and output 0 carry the object through TParam, and
 * output 1 carries the change. Subclasses register their own parameters after these and reach them
 * through InOffset and OutOffset. SolveInstance calls GetChange, uses NoChange when that returns
 * null, and runs BeforeApplyChange, Apply and AfterApplyChange in that order on the object
 * returned by DuplicateObject.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using STUDIO.Base.Serialization;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.Changes.Members;
using RenraNex.Changes.Structures;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Structures;
using System;
using System.Runtime.CompilerServices;

namespace RenraNex.GH.Obsolete.StructureChanges
{
    public abstract class ChangeComponentBase_Legacy<TObj, TGoo, TParam> : STUDIOLicensedComponent
        where TObj : class
        where TGoo : GH_Goo<TObj>, new()
        where TParam : GH_Param<TGoo>, new()
    {
        /// <summary>
        /// InOffset is captured right after the object input is added, so it is 1 here; OutOffset
        /// follows the object and change outputs, so it is 2.
        /// </summary>
        protected int InOffset { get; private set; }
        protected int OutOffset { get; private set; }

        protected virtual string ObjectName => typeof(TObj).Name;
        /// <summary>
        /// Takes the first character of ObjectName; for example, "Structure" gives "S".
        /// </summary>
        protected virtual string ObjectNickname => ObjectName.Substring(0, 1);
        protected virtual string ObjectDescription => ObjectName;




        public ChangeComponentBase_Legacy(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {

        }

        protected abstract IChange<TObj> GetChange(IGH_DataAccess DA);
        protected virtual void BeforeApplyChange(TObj obj) { }
        protected virtual void AfterApplyChange(TObj obj) { }
        protected virtual void RegisterChangeInputParams(GH_InputParamManager pManager) { }
        protected virtual void RegisterChangeOutputParams(GH_OutputParamManager pManager) { }
        protected virtual void SetChangeOutputs(IGH_DataAccess DA, IChange<TObj> change, TObj newObject) { }
        protected abstract TObj DuplicateObject(TObj original);

        protected sealed override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter((TParam)Activator.CreateInstance(typeof(TParam)), ObjectName, ObjectNickname, ObjectDescription, GH_ParamAccess.item);
            // The object input is optional, so the component still outputs its change when no
            // object is connected.
            pManager[0].Optional = true;

            // Set before RegisterChangeInputParams runs, so subclass inputs start at this index.
            InOffset = pManager.ParamCount;

            RegisterChangeInputParams(pManager);
        }

        protected sealed override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter((TParam)Activator.CreateInstance(typeof(TParam)), ObjectName, ObjectNickname, ObjectDescription, GH_ParamAccess.item);
            pManager.AddParameter(new Change_Param(), "Change", "C", "Change", GH_ParamAccess.item);

            // Set after both fixed outputs, so subclass outputs start at index 2.
            OutOffset = pManager.ParamCount;

            RegisterChangeOutputParams(pManager);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            TGoo inputGoo = new TGoo();


            // The result is ignored; with no data, inputGoo stays a fresh TGoo, whose Value is
            // checked below.
            DA.GetData(0, ref inputGoo);

            // The cast goes through object because GetChange's result and NoChange have different
            // static types, and ?? needs one common type.
            IChange<TObj> change = (IChange<TObj>)((object)GetChange(DA) ?? new NoChange());
            // Because TObj is a reference type, default is null, and that null skips the apply
            // block.
            TObj newObj = (inputGoo?.Value != null) ? DuplicateObject(inputGoo.Value) : default;

            // Output 0 is set only when an object exists, while the change output below is always
            // set.
            if (newObj != null)
            {
                BeforeApplyChange(newObj);
                change.Apply(newObj);
                AfterApplyChange(newObj);

                var goo = new TGoo();
                goo.Value = newObj;

                DA.SetData(0, goo);
            }


            DA.SetData(1, new GH_Change(change));
            // Subclasses receive newObj even when it is null and must handle that case.
            SetChangeOutputs(DA, change, newObj);
        }
    }
}
