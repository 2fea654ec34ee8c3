/*
 * Builds a Grasshopper component whose inputs and outputs come from two spec registries.
 * Subclasses fill the registries in RegisterInputSpecs and RegisterOutputSpecs. These run once,
 * lazily, before the first param registration, variable-parameter query or file read. Each visible
 * spec yields one param. Solving passes subclasses a ParamAccess that wraps the data access and
 * both registries. User insertion and removal of params go to the registry for that side, and both
 * registries save their state in nested chunks.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components.Keyed.Specs;
using System;

namespace STUDIO.GH.Components.Keyed
{
    public abstract class KeyedComponent : GH_Component, IGH_VariableParameterComponent
    {
        protected ParamRegistry InputRegistry => _inputRegistry;
        protected ParamRegistry OutputRegistry => _outputRegistry;
        /// <summary>
        /// Subclasses solve here; the sealed IGH_DataAccess overload builds the ParamAccess they
        /// receive.
        /// </summary>
        protected abstract void SolveInstance(ParamAccess access);

        /// <summary>
        /// Field initializers run before the base constructor, so both registries already exist if
        /// the registration overrides are reached during base construction.
        /// </summary>
        private readonly ParamRegistry _inputRegistry = new ParamRegistry();
        private readonly ParamRegistry _outputRegistry = new ParamRegistry();
        private bool _specsRegistered;

        protected KeyedComponent(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }

        protected virtual void RegisterInputSpecs(ParamRegistry registry)
        {
        }
        protected virtual void RegisterOutputSpecs(ParamRegistry registry)
        {
        }

        private void EnsureSpecsRegistered()
        {
            if (_specsRegistered) return;

            RegisterInputSpecs(_inputRegistry);
            RegisterOutputSpecs(_outputRegistry);

            _specsRegistered = true;
        }
        protected sealed override void RegisterInputParams(GH_InputParamManager pManager)
        {
            EnsureSpecsRegistered();

            foreach (IParamSpec spec in _inputRegistry.GetVisibleSpecs())
            {
                pManager.AddParameter(spec.CreateParam());
            }
        }
        protected sealed override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            EnsureSpecsRegistered();

            foreach (IParamSpec spec in _outputRegistry.GetVisibleSpecs())
            {
                pManager.AddParameter(spec.CreateParam());
            }
        }
        /// <summary>
        /// Sealed, so every subclass goes through the ParamAccess overload.
        /// </summary>
        protected sealed override void SolveInstance(IGH_DataAccess DA)
        {
            ParamAccess access = new ParamAccess(DA, _inputRegistry, _outputRegistry, this);
            SolveInstance(access);
        }

        #region Variable Parameter Contract Implementation

        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            EnsureSpecsRegistered();
            return (side == GH_ParameterSide.Input ? _inputRegistry : _outputRegistry).CanInsertAt(index);
        }
        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            EnsureSpecsRegistered();
            return (side == GH_ParameterSide.Input ? _inputRegistry : _outputRegistry).CanRemoveAt(index);
        }
        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            ParamRegistry registry = side == GH_ParameterSide.Input ? _inputRegistry : _outputRegistry;
            // The registry both decides on and records the insertion. A null spec means it
            // refused, which becomes an exception because a param must be returned here.
            IParamSpec spec = registry.InsertAt(index);
            if (spec is null) throw new InvalidOperationException($"Cannot insert param at index {index}");

            return spec.CreateParam();
        }
        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            ParamRegistry registry = side == GH_ParameterSide.Input ? _inputRegistry : _outputRegistry;
            // Returns true only when the registry actually removed a spec at that index.
            IParamSpec spec = registry.RemoveAt(index);
            return spec is not null;
        }
        public void VariableParameterMaintenance()
        {
        }

        #endregion
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            if (!base.Write(writer)) return false;
            // These chunk names must match the ones looked up in Read, or the saved registry state
            // is not found on load.
            var root = writer.CreateChunk("KeyedComponentBaseData");
            var inputRoot = root.CreateChunk("InputData");
            _inputRegistry.Write(inputRoot);
            var outRoot = root.CreateChunk("OutputData");
            _outputRegistry.Write(outRoot);
            return true;
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            if (!base.Read(reader)) return false;

            // Specs are registered before reading, so the saved state is applied to registries
            // that already hold their specs.
            EnsureSpecsRegistered();

            // The null-conditional lookups pass null to a registry's Read when a chunk is absent.
            var root = reader?.FindChunk("KeyedComponentBaseData");
            GH_IO.Serialization.GH_IReader inputRoot = root?.FindChunk("InputData");
            _inputRegistry.Read(inputRoot);
            GH_IO.Serialization.GH_IReader outRoot = root?.FindChunk("OutputData");
            _outputRegistry.Read(outRoot);
            return true;
        }
    }
}
