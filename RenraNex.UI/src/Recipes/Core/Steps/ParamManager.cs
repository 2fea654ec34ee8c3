/*
 * Collects a step's parameters in registration order and provides the abstract base for steps.
 * StepBase owns one ParamManager, has the derived class fill it through RegisterParams while the
 * base is being constructed, and exposes the result as Params. Each Add helper appends to the same
 * list and returns the parameter, so the caller can keep a typed reference to it.
 */
using System.Collections.Generic;
using STUDIO.Core.Geometry;
using RenraNex.UI.Recipes.Core.Params.Abstractions;
using RenraNex.UI.Recipes.Core.Params.Simple;

namespace RenraNex.UI.Recipes.Core.Steps
{
    public sealed class ParamManager
    {
        internal readonly List<IParam> _list = new();

        public T Add<T>(T param) where T : IParam
        { _list.Add(param); return param; }

        public BoolParam AddBool(string name, string nick, string desc, bool def = false, bool hidden = false)
        { var p = new BoolParam(name, nick, desc, def, hidden); _list.Add(p); return p; }

        public IntParam AddInt(string name, string nick, string desc, int def = 1, bool hidden = false)
        { var p = new IntParam(name, nick, desc, def, hidden); _list.Add(p); return p; }

        public DomainParam AddDomain(string name, string nick, string desc, Domain def, bool hidden = false)
        { var p = new DomainParam(name, nick, desc, def, hidden); _list.Add(p); return p; }

        public TextParam AddText(string name, string nick, string desc, string def, bool hidden = false)
        { var p = new TextParam(name, nick, desc, def, hidden); _list.Add(p); return p; }

        public ChoiceParam<T> AddChoice<T>(string name, string nick, string desc, IEnumerable<T> choices, T def, bool hidden = false)
        { var p = new ChoiceParam<T>(name, nick, desc, choices, def, hidden); _list.Add(p); return p; }
    }

    public abstract class StepBase<TOp> : IStep<TOp>
    {
        public string TypeId { get; set; } = null!;
        public string Name { get; set; } = null!;
        public string? Section { get; set; }
        /// <summary>
        /// A live view of the manager's list, not a copy, so later additions show up here.
        /// </summary>
        public IReadOnlyList<IParam> Params => P._list;
        protected readonly ParamManager P = new();

        protected StepBase(string typeId, string name, string? section)
        {
            TypeId = typeId;
            Name = name;
            Section = section;
            // Runs inside the base constructor, so a derived class's own constructor body has not
            // run yet when its RegisterParams executes; P already exists because field
            // initializers run before this body.
            RegisterParams(P);
        }

        protected abstract void RegisterParams(ParamManager p);
        public abstract TOp ToOp();
        public abstract bool TryLoadFrom(TOp op);
    }
}
