/*
 * Holds a datum line and the stretches along it to keep clear, and can derive those stretches from
 * opening curves.
 */
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Sandbox.GH.Mellafen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Sandbox.GH.Mellafen.Model
{
    using Rhino = global::Rhino;
    public class StaggeredNogginSetup
    {
        public Line Datum { get; }
        public List<Domain> KeepOuts { get; }

        public StaggeredNogginSetup(Line datum, List<Domain> keepOuts)
        {
            Datum = datum ?? throw new ArgumentNullException(nameof(datum));
            KeepOuts = keepOuts ?? throw new ArgumentNullException(nameof(keepOuts));
        }

        public static StaggeredNogginSetup CreateFromOpenings
                                            (Rhino.Geometry.Line line, 
                                             List<Rhino.Geometry.Curve> openings)
        {
            // Rebuilds the line as a curve whose parameter runs from 0 at its start to 1 at its
            // end. Each inside domain found against an opening, within 0.01 tolerance, is
            // therefore a fraction of the line's length.
            var target = new Rhino.Geometry.LineCurve(line.From, line.To)
            { Domain = new Rhino.Geometry.Interval(0, 1) };

            var inside = new List<Domain>(openings
                .SelectMany(o => CurveUtilities.GetInsideDomains(target, o, 0.01)));

            return new StaggeredNogginSetup(line.ToStudioLine(), inside);
        }
    }
}
