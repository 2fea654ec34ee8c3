// Stand-in for the Revit API (Revit is not available here): bound lines only, with plain math.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public abstract class Curve
    {
        public abstract double Length { get; }
        public abstract XYZ GetEndPoint(int index);
        /// <summary>Shortest distance from the point to the curve.</summary>
        public abstract double Distance(XYZ point);
    }

    public class Line : Curve
    {
        /// <summary>Revit refuses curves shorter than this (feet).</summary>
        public const double ShortCurveTolerance = 0.0025602;

        private readonly XYZ _start, _end;

        private Line(XYZ start, XYZ end) { _start = start; _end = end; }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1.DistanceTo(endpoint2) < ShortCurveTolerance)
                throw new ArgumentException("Curve length is too small for Revit's tolerance.");
            return new Line(endpoint1, endpoint2);
        }

        public XYZ Direction => (_end - _start).Normalize();
        public override double Length => _start.DistanceTo(_end);
        public override XYZ GetEndPoint(int index) =>
            index == 0 ? _start : index == 1 ? _end : throw new ArgumentOutOfRangeException(nameof(index));

        public override double Distance(XYZ point)
        {
            XYZ d = _end - _start;
            double t = Math.Max(0, Math.Min(1, (point - _start).DotProduct(d) / d.DotProduct(d)));
            return point.DistanceTo(_start + d * t);
        }
    }

    /// <summary>An ordered chain of curves, e.g. a floor boundary.</summary>
    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> _curves = new List<Curve>();

        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            foreach (var c in curves) loop.Append(c);
            return loop;
        }

        /// <summary>
        /// Revit's CurveLoop.Append throws when the new curve does not start where the loop ends;
        /// this stub appends any curve without checking, so a loop built here may be open or
        /// broken.
        /// </summary>
        public void Append(Curve curve) => _curves.Add(curve);
        public IEnumerator<Curve> GetEnumerator() => _curves.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
