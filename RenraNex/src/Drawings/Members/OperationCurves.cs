/*
 * Draws a member's operation curves projected onto the view plane as one black stroked element.
 * For each axis segment, operations that pass OperationCondition and lie in the segment's domain
 * within the active project's distance tolerance are turned into 3D geometry. Machine-profile
 * curves are kept only when their profile face is visible for that segment and view, while other
 * curve geometry is always kept. The surviving curves are then converted to 2D by curve type. A
 * project must be active, because the tolerance is read from it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utilities;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Projects;

namespace RenraNex.Drawings.Members
{
    /// <summary>
    /// Generator that draws operation curves on a member.
    /// </summary>
    public class OperationCurves : MemberDrawingGenerator
    {
        /// <summary>
        /// Condition to filter operations.
        /// </summary>
        public ICondition<IOperation> OperationCondition { get; set; }

        /// <inheritdoc />
        public override IEnumerable<IDrawingElement> Generate(Member item, ViewSettings view)
        {
            var curves = GetOperationsCurves(item, view);
            
            // With no curves, no element is returned at all, rather than an empty element.
            if (!curves.Any())
            {
                return [];
            }

            var style = new ElementStyle
            {
                StrokeColor = Color.Black,
                StrokeWidth = 0.15,
            };
            
            // All curves share one element and therefore one style.
            return [
                new DrawingElement([.. curves], style, new AttributeCollection())
            ];
        }

        /// <summary>
        /// Gets a list of operation curves intersecting the view with the given tolerance.
        /// </summary>
        private List<IGeometry2d> GetOperationsCurves(Member member, ViewSettings view)
        {
            var tol = RenraNexProject.ActiveProject.DistanceTolerance;
            // A missing condition lets every operation through.
            var condition = OperationCondition ?? new TrueCondition<IOperation>();
            var result = new List<IGeometry2d>();

            var geomProvider = new OperationGeometry3d(member);
            
            foreach (var segment in member.Axis.Segments)
            {
                // The condition filter is applied again for each segment, and an operation is kept
                // only if its location falls in this segment's domain within tol.
                foreach (var operation in condition.Filter(member.Operations).Where(o => segment.Domain.Includes(o.Location, false, tol)))
                {
                    // The visible face indices depend on both the segment and the view, so they
                    // are fetched inside the segment loop.
                    var visibleMachineProfileFaces = MemberDrawingGenerator.GetMemberProfileViewFaces(member, segment, view);
                    var operationGeometry = geomProvider.GetGeometry(operation)
                        .Where(g => IsVisibleInView(g, visibleMachineProfileFaces))
                        .OfType<OperationCurve3d>();

                    // To2d returns null for curve types it does not handle, and
                    // OfType<IGeometry2d> drops those nulls.
                    var curves = operationGeometry
                        .Select(g => To2d(g.Curve, view.Plane))
                        .OfType<IGeometry2d>();
                    
                    result.AddRange(curves);
                }
            }

            return result;
        }

        private static bool IsVisibleInView(IOperationGeometry geometry, IReadOnlyCollection<int> visibleMachineProfileFaces)
        {
            // Geometry that is not a machine-profile curve counts as visible. A machine-profile
            // curve counts only if its face index is in the visible set.
            return geometry is not MachineProfileOperationCurve3d machineProfileGeometry ||
                   visibleMachineProfileFaces.Contains(machineProfileGeometry.MachineProfileFaceIndex);
        }

        private IGeometry2d To2d(ICurve curve, Plane plane)
        {
            // A rectangle is converted to a polyline before projection. Any other unlisted curve
            // type maps to null.
            return curve switch
            {
                Line line => line.To2d(plane),
                Polyline polyline => polyline.To2d(plane),
                STUDIO.Core.Geometry.Rectangle rectangle => rectangle.ToPolyline().To2d(plane),
                Circle circle => circle.To2d(plane),
                Arc arc => arc.To2d(plane),
                PolyCurve polyCurve => polyCurve.To2d(plane),
                _ => null
            };
        }
    }
}
