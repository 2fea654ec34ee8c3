using Grasshopper.Kernel.Types;
using RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a GH_Goo wrapper specifically designed for a <see cref="StudExtendableAxisAdjuster"/>.
    /// </summary>
    public class GH_StudExtendableAxisAdjuster : GH_Goo<StudExtendableAxisAdjuster>
    {
        /// <inheritdoc/>
        public override bool IsValid => Value is not null;

        /// <inheritdoc/>
        public override string TypeName => "Extendable Axis Adjuster";

        /// <inheritdoc/>
        public override string TypeDescription => "Extendable Axis Adjuster";

        /// <summary>
        /// Initializes a new instance of the <see cref="GH_StudExtendableAxisAdjuster"/> class.
        /// </summary>
        public GH_StudExtendableAxisAdjuster() : base()
        {
            // Intentionally left blank
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GH_StudExtendableAxisAdjuster"/> class with the specified axis adjuster.
        /// </summary>
        /// <param name="axisAdjuster">The stud extendable axis adjuster to be associated with this instance.</param>
        public GH_StudExtendableAxisAdjuster(StudExtendableAxisAdjuster axisAdjuster) : base()
        {
            // The adjuster is stored as given, with no copy.
            Value = axisAdjuster;
        }

        /// <inheritdoc/>
        public override IGH_Goo Duplicate()
        {
            // The new wrapper refers to the same adjuster instance as this one, so a change made
            // through either wrapper shows in both.
            return new GH_StudExtendableAxisAdjuster(Value);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // The text shown in Grasshopper is whatever the wrapped adjuster reports.
            return Value.ToString();
        }
    }
}
