/*
 * Serves as a base Grasshopper component whose input and output parameters come from two
 * ParamRegistry instances that subclasses fill through the two register hooks. Solving is passed
 * on to the abstract overload as a ParamAccess built over both registries. The hooks run lazily,
 * at most once, on the first call that needs them. Zoom-UI insert and remove requests go to the
 * registry for the matching side. Saved files carry each registry's state in nested chunks after
 * the base component data.
 */
using System;
using Grasshopper.Kernel;
using GH_IO.Serialization;

namespace RenraNex.GH.Core.Components.Keyed
{
    public abstract class KeyedComponent : GH_Component, IGH_VariableParameterComponent
    {
        protected ParamRegistry InputRegistry => _inputRegistry;
        protected ParamRegistry OutputRegistry => _outputRegistry;

        private readonly ParamRegistry _inputRegistry = new();
        private readonly ParamRegistry _outputRegistry = new();
        /// <summary>
        /// Set once both hooks have run, so later calls to EnsureSpecsRegistered do nothing and
        /// specs are never registered twice.
        /// </summary>
        private bool _specsRegistered;

        protected KeyedComponent(string name, string nickname, string description, string category, string subcategory)
            : base(name, nickname, description, category, subcategory) { }

        protected virtual void RegisterInputSpecs(ParamRegistry registry) { }
        protected virtual void RegisterOutputSpecs(ParamRegistry registry) { }
        protected abstract void SolveInstance(ParamAccess access);

        /// <summary>
        /// Called from parameter registration, the insert and remove queries, and Read, so the
        /// registries are filled before whichever of those Grasshopper calls first.
        /// </summary>
        private void EnsureSpecsRegistered()
        {
            if (_specsRegistered) return;
            RegisterInputSpecs(_inputRegistry);
            RegisterOutputSpecs(_outputRegistry);
            _specsRegistered = true;
        }

        /// <summary>
        /// Sealed so inputs come only from RegisterInputSpecs; only the specs the registry reports
        /// as visible become parameters, in the order it returns them.
        /// </summary>
        protected sealed override void RegisterInputParams(GH_InputParamManager pManager)
        {
            EnsureSpecsRegistered();
            foreach (var spec in _inputRegistry.GetVisibleSpecs())
                pManager.AddParameter(spec.CreateParam());
        }

        protected sealed override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            EnsureSpecsRegistered();
            foreach (var spec in _outputRegistry.GetVisibleSpecs())
                pManager.AddParameter(spec.CreateParam());
        }

        /// <summary>
        /// Sealed; subclasses implement the ParamAccess overload, which receives the raw data
        /// access, both registries and this component.
        /// </summary>
        protected sealed override void SolveInstance(IGH_DataAccess DA)
        {
            var access = new ParamAccess(DA, _inputRegistry, _outputRegistry, this);
            SolveInstance(access);
        }

        // --- IGH_VariableParameterComponent (delegates to registries) ---

        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            EnsureSpecsRegistered();
            // Any side other than Input maps to the output registry.
            var registry = side == GH_ParameterSide.Input ? _inputRegistry : _outputRegistry;
            return registry.CanInsertAt(index);
        }

        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            EnsureSpecsRegistered();
            var registry = side == GH_ParameterSide.Input ? _inputRegistry : _outputRegistry;
            return registry.CanRemoveAt(index);
        }

        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            var registry = side == GH_ParameterSide.Input ? _inputRegistry : _outputRegistry;
            // A null from the registry means it refused the insert, and this becomes an
            // InvalidOperationException instead of a null parameter handed back to Grasshopper.
            var spec = registry.InsertAt(index)
                ?? throw new InvalidOperationException($"Cannot insert param at index {index}");
            return spec.CreateParam();
        }

        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            var registry = side == GH_ParameterSide.Input ? _inputRegistry : _outputRegistry;
            // Reports success only when the registry actually returned the removed spec.
            return registry.RemoveAt(index) != null;
        }

        /// <summary>
        /// Left empty, so nothing is renamed or resynced after parameters are added or removed.
        /// </summary>
        public void VariableParameterMaintenance() { }

        public override bool Write(GH_IWriter writer)
        {
            // The base data is written first; if that fails, false is returned and no registry
            // chunks are written.
            if (!base.Write(writer)) return false;
            // Read finds these chunks by the same names: KeyedComponentBaseData, holding InputData
            // and OutputData.
            var chunk = writer.CreateChunk("KeyedComponentBaseData");

            var inputChunk = chunk.CreateChunk("InputData");
            _inputRegistry.Write(inputChunk);
            var outputChunk = chunk.CreateChunk("OutputData");
            _outputRegistry.Write(outputChunk);

            return true;
        }

        public override bool Read(GH_IReader reader)
        {
            if (!base.Read(reader)) return false;
            // Both hooks fill the registries before the saved state is read into them.
            EnsureSpecsRegistered();

            // Restore ParamRegistry state if it was serialized
            var chunk = reader?.FindChunk("KeyedComponentBaseData");
            // A file without the chunk gives null here, so each registry's Read receives null
            // instead of this method throwing.
            var inputChunk = chunk?.FindChunk("InputData");
            _inputRegistry.Read(inputChunk);
            var outputChunk = chunk?.FindChunk("OutputData");
            _outputRegistry.Read(outputChunk);

            return true;
        }
    }
}
