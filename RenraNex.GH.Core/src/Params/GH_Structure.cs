using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Assemblies;
using RenraNex.Regions;
using RenraNex.Structures;
using System;
using System.Text.Json;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a structure within the system.
    /// </summary>
    public class GH_Structure : GH_AssemblyBase<Structure>
    {
        /// <inheritdoc/>
        public override bool IsValid => Value is not null;

        /// <inheritdoc/>
        public override string TypeName => nameof(Structure);

        /// <inheritdoc/>
        public override string TypeDescription => $"{nameof(RenraNex)} {nameof(Structure)}";

        /// <summary>
        /// Initializes a new instance of the <see cref="GH_Structure"/> class.
        /// </summary>
        public GH_Structure()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GH_Structure"/> class with the specified structure.
        /// </summary>
        /// <param name="structure">The structure to be associated with this instance.</param>
        public GH_Structure(Structure structure) : base(structure)
        {
        }

        /// <inheritdoc/>
        public override IGH_Goo Duplicate()
        {
            // Returns a new wrapper around a duplicated structure, so edits made downstream do not
            // reach the value held by this wrapper.
            return new GH_Structure(Value.Duplicate());
        }

        /// <inheritdoc/>
        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_Structure(Value.Duplicate());
        }

        /// <inheritdoc/>
        public override bool CastFrom(object source)
        {
            if (source is null) return false;

            // Only assembly goo that holds a Structure is accepted. Any other assembly type falls
            // through and the cast fails.
            if (source is GH_Assembly ghAssembly)
            {
                if (ghAssembly.Value is Structure structure)
                {
                    Value = structure.Duplicate();
                    return true;
                }
            }
            else if (source is GH_Region ghRegion)
            {
                // Region goo is taken as it is, with no Duplicate call, unlike the assembly branch
                // above.
                Value = ghRegion.Value;
                return true;
            }

            return false;
        }

        /// <inheritdoc/>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // The stored version is read but not compared, so every version takes the same JSON
            // path.
            reader.GetVersion("Version");

            string? json = reader.GetString("Json");
            if (json is null) return false;

            // A missing "Json" entry or a JSON null returns false before the base data is read.
            Structure? storedValue = JsonSerializer.Deserialize<Structure>(json);
            if (storedValue is null) return false;

            // Regenerate runs on the deserialized structure before it is assigned, so Value never
            // holds the raw deserialized state.
            storedValue.Regenerate();

            Value = storedValue;

            return base.Read(reader);
        }

        /// <inheritdoc/>
        public override IGH_GeometricGoo Transform(Transform xform)
        {
            // Transforms a copy and returns it in a new wrapper, leaving this wrapper's structure
            // untouched.
            Structure structureCopy = Value.Duplicate();
            structureCopy.Transform(xform.ToStudioTransform());
            return new GH_Structure(structureCopy);
        }

        /// <inheritdoc/>
        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            // Space morphs are not applied to structures; callers receive null.
            return null;
        }
    }
}
