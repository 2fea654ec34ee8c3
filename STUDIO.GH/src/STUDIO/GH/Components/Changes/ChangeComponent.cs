using System;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Accessors;
using STUDIO.GH.Components.Keyed.Extensions;
using STUDIO.GH.Params;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
namespace STUDIO.GH.Components.Changes
{
    /// <summary>
    /// Base generic component for Change operations
    /// </summary>
    /// <typeparam name="TObj">The target object type</typeparam>
    /// <typeparam name="TGoo">The GH_Goo wrapper for TObj</typeparam>
    /// <typeparam name="TParam">The parameter type for TObj</typeparam>
    public abstract class ChangeComponent<TObj, TGoo, TParam>
         : KeyedComponent
        where TObj : class
        where TGoo : GH_Goo<TObj>, new()
        where TParam : GH_Param<TGoo>, new()
    {
        // Abstract members to implement in derived classes
        protected abstract IChange<TObj> GetChange(ParamAccess access);
        /// <summary>
        /// This must return an independent copy. SolveInstance mutates the result in place, and
        /// upstream components still hold the original.
        /// </summary>
        protected abstract TObj DuplicateObject(TObj original);

        /// <summary>
        /// Returns the type name of TObj
        /// </summary>
        protected virtual string ObjectName => typeof(TObj).Name;

        /// <summary>
        /// Returns a default nickname of TObj
        /// </summary>
        protected virtual string ObjectNickname => ObjectName.Substring(0, 1);

        /// <summary>
        /// Returns a default description of TObj
        /// </summary>
        protected virtual string ObjectDescription => ObjectName;

        /// <summary>
        /// Default key for object input/output
        /// </summary>
        protected string ObjectKey => "Base_Object";

        /// <summary>
        /// Default key for change input/output
        /// </summary>
        protected string ChangeKey => "Base_Change";

        /// <summary>
        /// Default key for condition input/output
        /// </summary>
        protected string ConditionKey => "Base_Condition";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The name of the component</param>
        /// <param name="nickname">A nickname for the component</param>
        /// <param name="description">A description for the component</param>
        /// <param name="category">The name of the tab in the Grasshopper ribbon UI</param>
        /// <param name="subcategory">The name of the panel in the Grasshopper ribbon UI</param>
        public ChangeComponent(
            string name,
            string nickname,
            string description,
            string category,
            string subcategory)
            : base(name, nickname, description, category, subcategory) { }

        /// <summary>
        /// Use this method to register additional workflow-specific input parameters
        /// </summary>
        /// <param name="registry">The parameter registry</param>
        protected virtual void RegisterChangeInputParams(ParamRegistry registry) { }

        /// <summary>
        /// Use this method to register additional workflow-specific output parameters
        /// </summary>
        /// <param name="registry">The parameter registry</param>
        protected virtual void RegisterChangeOutputParams(ParamRegistry registry) { }

        /// <summary>
        /// Use this method to set additional workflow-specific output parameters
        /// </summary>
        /// <param name="access">The parameter access context</param>
        /// <param name="change">The change object from GetChange</param>
        /// <param name="newObject">The updated object</param>
        protected virtual void SetChangeOutputParams(ParamAccess access, IChange change, TObj newObject) { }

        /// <summary>
        /// Registers input parameters:
        /// 1. Object param
        /// 2. Additional workflow-specific input params
        /// 3. Condition param
        /// </summary>
        /// <param name="registry">The parameter registry for inputs</param>
        protected sealed override void RegisterInputSpecs(ParamRegistry registry)
        {
            // 1. Register object param
            registry.Add<TParam>(ObjectName, ObjectNickname, ObjectDescription)
                .Optional()
                .Removable()
                .WithKey(ObjectKey);

            // 2. Additional workflow-specific input params
            RegisterChangeInputParams(registry);

            // 3. Condition param
            registry.AddCondition("Condition", "C", $"{ObjectName} Condition to apply change")
                .Optional()
                .Hidden()
                .WithKey(ConditionKey);
        }

        /// <summary>
        /// Registers output parameters:
        /// 1. Object param
        /// 2. Change param
        /// 3. Additional workflow-specific output params
        /// </summary>
        /// <param name="registry">The parameter registry for outputs</param>
        protected sealed override void RegisterOutputSpecs(ParamRegistry registry)
        {
            // 1. Register object param
            registry.Add<TParam>(ObjectName, ObjectNickname, ObjectDescription)
                .Removable()
                .WithKey(ObjectKey);

            // 2. Register Change param
            registry.AddChange("Change", "C", $"Change")
                .Removable()
                .WithKey(ChangeKey);

            // 3. Additional workflow-specific output params
            RegisterChangeOutputParams(registry);
        }

        /// <summary>
        /// Called before applying the change. Override for specific behavior.
        /// </summary>
        /// <param name="obj">The object about to be transformed</param>
        protected virtual void BeforeApplyChange(TObj obj) { }

        /// <summary>
        /// Called after applying the change. Override for specific behavior.
        /// </summary>
        /// <param name="obj">The transformed object</param>
        protected virtual void AfterApplyChange(TObj obj) { }

        /// <summary>
        /// Solve instance method
        /// </summary>
        /// <param name="access">The parameter access context</param>
        protected override void SolveInstance(ParamAccess access)
        {
            // Get the change
            IChange change = GetChange(access) ?? new NoChange();

            // Get optional condition
            var condition = access.Condition(ConditionKey).OrNull();
            // Without a condition, the change is applied unconditionally.
            if (condition != null)
            {
                // If wrapping fails, the error is logged and the unconditional change is kept and
                // still applied.
                try
                {
                    // Apply condition factory to create conditional change
                    change = ConditionalChangeFactory.Create(change, condition);
                }
                catch (Exception ex)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                }
            }

            // Get the object
            TObj? objIn = access.Item<TGoo, TObj>(ObjectKey).OrNull();

            // Transform the object
            if (objIn != null)
            {
                // Always create a copy to preserve original
                objIn = DuplicateObject(objIn);
                // Hook for pre-transformation logic
                BeforeApplyChange(objIn);

                // Apply the change
                change.Apply(objIn);

                // Hook for post-transformation logic
                AfterApplyChange(objIn);

                // Set object output
                var objOutGoo = new TGoo
                {
                    Value = objIn
                };
                // The object output is set only when there is an input object. Otherwise that
                // output stays empty for this iteration.
                access.SetOutput(ObjectKey, objOutGoo);
            }

            // Always set Change output
            access.SetOutput(ChangeKey, new GH_Change(change));

            // Set additional workflow-specific outputs
            SetChangeOutputParams(access, change, objIn);
        }
    }
}
