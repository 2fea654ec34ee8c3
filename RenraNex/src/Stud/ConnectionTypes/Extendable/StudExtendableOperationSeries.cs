/*
 * Holds the two named points and their offsets that bound a series of punches, leaving subclasses
 * to decide how the series is filled.
 */
namespace RenraNex.Stud.ConnectionTypes.Extendable
{
    public abstract class StudExtendableOperationSeries : StudExtendableOperationBase
    {
        public StudExtendablePoint Start { get; set; }
        public StudExtendablePoint End { get; set; }
        /// <summary>
        /// The offsets are distances, so Scale multiplies them, while the named points need no
        /// scaling.
        /// </summary>
        public double StartOffset { get; set; }
        public double EndOffset { get; set; }

        // Constructors

        public StudExtendableOperationSeries(string operationName,
            StudExtendablePoint start,
            StudExtendablePoint end,
            double startOffset,
            double endOffset) : base(operationName)
        {
            Start = start;
            End = end;
            StartOffset = startOffset;
            EndOffset = endOffset;
        }
        public override void Scale(double factor)
        {
            StartOffset *= factor;
            EndOffset *= factor;
            base.Scale(factor);
        }
    }
}
