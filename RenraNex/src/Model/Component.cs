/*
 * Base for model components that sit in a context; the context and the derived Structure are left
 * out of JSON, while StructureId is serialized.
 */
using System;
using System.Text.Json.Serialization;
using RenraNex.Projects;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Model;

public abstract class Component : RenraNexObject, IComponent
{
    public abstract IComponentContext CreateLocalContext();
    public Guid StructureId { get; set; }
    [JsonIgnore]
    public Structure Structure => Context as Structure;
    [JsonIgnore]
    public IComponentContext Context { get; set; }
    /// <summary>
    /// Sets Context first and then registers the component with the new context; nothing here
    /// removes it from a previous context.
    /// </summary>
    public void SwitchContext(IComponentContext context)
    {
        this.Context = context;
        Context.AddComponent(this);
    }
    public override string ToString() => this.GetType().Name + ": " + Name;
}
