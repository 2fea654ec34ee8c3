/*
 * Two building blocks for step editing: a registry that gathers card tabs for a step view model
 * from every added provider, and a composite step that holds child steps in an observable
 * collection and has no operation or parameters of its own.
 */
using System.Collections.Generic;
using RenraNex.UI.Recipes.Core.ViewModels;
using RenraNex.UI.Recipes.Eto.Views;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.UI.Recipes.Core.Steps
{
    // Регистратор провайдеров табов
    public sealed class CardTabRegistry<TOp>
    {
        public void Add(ICardTabProvider<TOp> p) => _providers.Add(p);

        /// <summary>
        /// Yields tabs lazily, provider by provider in the order they were added; no provider is
        /// asked until the caller enumerates.
        /// </summary>
        public IEnumerable<CardTab> Collect(StepViewModel<TOp> vm)
        {
            foreach (var p in _providers)
                foreach (var t in p.GetTabs(vm))
                    yield return t;
        }
        private readonly List<ICardTabProvider<TOp>> _providers = new();
    }

    // Составной шаг
    public class CompositeStep<TOp> : StepBase<TOp>, ICompositeStep<TOp>
    {
        public System.Collections.ObjectModel.ObservableCollection<IStep<TOp>> Children { get; } = new();

        public CompositeStep(string typeId, string defaultTitle, string section)
            : base(typeId, defaultTitle, section)
        {
        }

        /// <summary>
        /// Returns the default TOp and refuses every op, so a registry lookup by op never yields a
        /// composite step.
        /// </summary>
        public override TOp ToOp() => default!;
        public override bool TryLoadFrom(TOp op) => false;

        protected override void RegisterParams(ParamManager p)
        {
        }
    }
}
