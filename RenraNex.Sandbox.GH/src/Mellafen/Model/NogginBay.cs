/*
 * Describes one bay between supporting members along a noggin datum. Each bay carries its running
 * index and either start and end points for a member still to be made, or a marker that the bay is
 * empty or already occupied. The constructor is private, so every instance comes from one of the
 * three factories, each of which fixes the flag and type consistently.
 */
using STUDIO.Core.Geometry;

namespace RenraNex.Sandbox.GH.Mellafen.Model
{
    public class NogginBay
    {
        #region Constructor

        private NogginBay(int bayIndex, Point3d start, Point3d end, bool shouldCreateMember, NogginType type)
        {
            BayIndex = bayIndex;
            Start = start;
            End = end;
            ShouldCreateMember = shouldCreateMember;
            Type = type;
        }

        #endregion

        #region Properties

        public int BayIndex { get; }

        public Point3d Start { get; }

        public Point3d End { get; }

        public bool ShouldCreateMember { get; } = true;

        public NogginType Type { get; }

        public Line DatumAxis
        {
            // Returns null for empty and occupied bays, since their factories pass no points and
            // clear the flag, so callers only get a line from bays made by CreateVariable.
            get => !ShouldCreateMember || Start is null || End is null ? null : new Line(Start, End);
        }

        #endregion

        #region Public Methods

        public static NogginBay CreateEmpty(int bayIndex)
        {
            return new NogginBay(bayIndex, null, null, false, NogginType.Empty);
        }

        public static NogginBay CreateVariable(int bayIndex, Point3d start, Point3d end)
        {
            return new NogginBay(bayIndex, start, end, true, NogginType.Unset);
        }

        public static NogginBay CreateOccupied(int bayIndex, NogginType type)
        {
            return new NogginBay(bayIndex, null, null, false, type);
        }

        #endregion
    }
}
