/*
 * Describes a model component that is identifiable, named, scalable and attributable. It is tied
 * to a structure id and has a settable context, plus a factory for a local context.
 */
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Projects;
using System;

namespace RenraNex.Model
{
    public interface IComponent :
        IRenraNexObject,
        Identifiable,
        IScalable,
        INamed,
        IAttributable
    {
        Guid StructureId { get; set; }

        IComponentContext Context { get; set; }

        IComponentContext CreateLocalContext();
    }
}
