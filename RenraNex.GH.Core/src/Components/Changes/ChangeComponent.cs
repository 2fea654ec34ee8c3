/*
 * Builds a Grasshopper component that takes an optional object, copies it, applies a change to the
 * copy and outputs both the changed object and the change. Subclasses supply the change through
 * GetChange and the copy through DuplicateObject, and can add their own inputs and outputs through
 * the Register and Set hooks. If a condition input is wired, the change is wrapped by
 * ConditionalChangeFactory before use.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Conditions;
using RenraNex.GH.Core.Components.Keyed;
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Core.Components.Changes;

public abstract class ChangeComponent<TObj, TGoo, TParam>
    : KeyedComponent
    where TObj : class
    where TGoo : GH_Goo<TObj>, new()
    where TParam : GH_Param<TGoo>, new()
{
    // ═══════════════════════ ABSTRACT MEMBERS ══════════════════════

    protected abstract IChange<TObj> GetChange(ParamAccess access);
    protected abstract TObj DuplicateObject(TObj original);

    // ════════════════════════ VIRTUAL MEMBERS ══════════════════════
    
    protected virtual string ObjectName => typeof(TObj).Name;
    /// <summary>
    /// Takes the first character of the object name, so a TObj named Member gives the nickname M.
    /// </summary>
    protected virtual string ObjectNickname => ObjectName.Substring(0, 1);
    protected virtual string ObjectDescription => $"{ObjectName}";
    
    protected string ObjectKey => "Base_Object";
    protected string ChangeKey => "Base_Change";
    protected string ConditionKey => "Base_Condition";
    
    // ═══════════════════════ CUSTOMIZATIONS ════════════════════════

    public ChangeComponent(string name, string nickname, string description, string category, string subcategory)
        : base(name, nickname, description, category, subcategory) { }
    
    protected virtual void RegisterChangeInputParams(ParamRegistry registry) { }
    protected virtual void RegisterChangeOutputParams(ParamRegistry registry) { }
    protected virtual void SetChangeOutputParams(ParamAccess access, IChange change, TObj? newObject) { }

    // ════════════════════════ SPEC IMPLEMENTATION ══════════════════

    protected sealed override void RegisterInputSpecs(ParamRegistry registry)
    {
        registry.Add<TParam>(ObjectName, ObjectNickname, ObjectDescription)
            .Optional()
            .Removable()
            .WithKey(ObjectKey);
        
        RegisterChangeInputParams(registry);

        // Registered after the subclass inputs, so the condition input always comes last and
        // starts hidden.
        registry.AddCondition("Condition", "C", $"{ObjectName} Condition to apply change")
            .Optional().Hidden().WithKey(ConditionKey);
    }
    
    protected sealed override void RegisterOutputSpecs(ParamRegistry registry)
    {
        registry.Add<TParam>(ObjectName, ObjectNickname, ObjectDescription)
            .Removable()
            .WithKey(ObjectKey);
        
        registry.AddChange("Change", "C", "Change")
            .Removable()
            .WithKey(ChangeKey);

        RegisterChangeOutputParams(registry);
    }

    protected virtual void BeforeApplyChange(TObj obj) { }
    protected virtual void AfterApplyChange(TObj obj) { }

    protected override void SolveInstance(ParamAccess access)
    {
        // A null from GetChange becomes a NoChange, so the Apply call and the Change output always
        // receive an object.
        IChange change = GetChange(access) ?? new NoChange();

        var condition = access.Condition(ConditionKey).OrNull();
        if (condition is not null)
        {
            try
            {
                change = ConditionalChangeFactory.Create(change, condition);
            }
            catch (Exception ex)
            {
                // If wrapping fails, the error is shown and the unwrapped change is still applied
                // and output.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
            }
        }

        TObj? obj = access.Item<TGoo, TObj>(ObjectKey).OrNull();
        if (obj is not null)
        {
            // The change mutates a duplicate rather than the instance read from the input.
            obj = DuplicateObject(obj);
            BeforeApplyChange(obj);
            change.Apply(obj);
            AfterApplyChange(obj);
            
            var objectGoo = new TGoo { Value = obj };
            access.SetOutput(ObjectKey, objectGoo);
        }

        // Set even when no object arrived, so the change can be passed downstream on its own; in
        // that case newObject is null.
        access.SetOutput(ChangeKey, new GH_Change(change));
        SetChangeOutputParams(access, change, obj);
    }
}
