/*
 * Splits a member at axis parameters: each parameter is mapped onto a copy of the analytical
 * curve, that curve is cut within tolerance, and AxisTransfer builds members from the pieces.
 */
using System;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.CurveHelpers;
using RenraNex.Members;
using RenraNex.Projects;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Members.Helpers
{
    public static class Split
    {
        public static List<Member> Execute(Member member, IEnumerable<double> parameters, double tolerance)
        {
            AxisTransfer transfer = new AxisTransfer(
                member, SplitAnalyticalAxis(member, parameters.ToList(), tolerance), tolerance);
            return transfer.Execute();
        }

        /// <summary>
        /// Finds the analytical axis portions that split the member.
        /// </summary>
        private static List<IMemberAxis> SplitAnalyticalAxis(Member member, List<double> parameters, double tolerance)
        {
            ICurve oldAnalyticalAxis = member.Axis.Analytical.Duplicate();

            // Converts each parameter through the point it names on the member axis to a parameter
            // on the analytical copy.
            IEnumerable<double> mappedParameters = parameters.Select(p => MapParameter(p, member.Axis, oldAnalyticalAxis));

            List<ICurve> portions = CurveHelpers.Split(oldAnalyticalAxis, mappedParameters, tolerance);

            List<IMemberAxis> axes = new List<IMemberAxis>();

            // A leading 0 makes parameters[i] the start of portion i, so [0.3, 0.7] becomes [0,
            // 0.3, 0.7] and three pieces take their normals there. This comes after Split because
            // mappedParameters lazily reads this list; the list is Execute's own copy.
            parameters.Insert(0, 0);
            for (int i = 0; i < portions.Count; i++)
            {
                Vector3d normal = member.Axis.NormalAt(parameters[i]);
                SegmentedMemberAxis axis = new SegmentedMemberAxis((ISegmentedCurve)portions[i], normal);
                axes.Add(axis);
            }

            return axes;
        }

        private static double MapParameter(double oldLocation, IParameterized1d oldAxis, IParameterized1d newAxis)
        {
            Point3d pt = oldAxis.PointAtParameter(oldLocation);
            return newAxis.ParameterAtPoint(pt);
        }
    }
}
