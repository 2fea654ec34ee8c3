/*
 * Reverses a member's direction in place while keeping its operations at the same physical
 * positions.
 */
using STUDIO.Core.Geometry.CurveHelpers;
using System;

namespace RenraNex.Members.Helpers
{
    public static class MemberExtensions
    {
        #region Methods

        public static void ReverseAxis(this Member member)
        {
            member.AnalyticalAxis = member.AnalyticalAxis.Reverse();
            member.Axis = member.Axis.Reverse();

            foreach (var operation in member.Operations)
            {
                // Locations are distances from the start, so on a 10-long member an operation at 3
                // moves to 7.
                operation.Location = member.Length - operation.Location;
            }
        }
        
        #endregion
    }
}
