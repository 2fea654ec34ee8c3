/*
 * Places one structural beam family instance along each segment of a member's axis and records the
 * created elements. For each segment it gets the family type from IRevitFamilyService and writes
 * identifying and placement parameters. It then disables end joins and regenerates the document.
 * Last, it rotates the cross-section so the profile faces the segment normal. Execute must run
 * before GetCreatedElements.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Line = Autodesk.Revit.DB.Line;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility;
using STUDIO.Revit.Geometry;
using STUDIO.Revit.Transactions;
using RenraNex.Revit.Services.Families.Abstractions;
using RenraNex.Revit.Utilities;
using RenraNex.Members;
using RenraNex.Stud.MemberTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Revit.Interop.Members
{
    public class AddMemberInstance : RevitAction
    {
        private IRevitFamilyService _familyService;
        private Member _member;
        private List<Element> _createdElements;

        public override string Name => "Add Member Instance";

        public AddMemberInstance(
            IRevitFamilyService familyService,
            Member member)
        {
            _familyService = familyService;
            _member = member;
        }

        public override void Execute(IActionContext context)
        {
            var doc = context.Document;
            var type = _member.MemberType;

            if (type == null)
                throw new InvalidOperationException("Member type must be specified for family instance creation");

            // The list is reset on every run, so GetCreatedElements reflects only the most recent
            // Execute.
            _createdElements = new List<Element>();

            // --- Iterate over member axis segments ---
            foreach (var segment in _member.Axis.Segments)
            {
                // The type is looked up once per segment; the family service caches it by
                // member-type Id, so later segments reuse the same symbol.
                var symbol = _familyService.GetFamilyType(context, type);

                var start = segment.AnalyticalAxis.Start.ToRevitXYZ();
                var end = segment.AnalyticalAxis.End.ToRevitXYZ();

                var d = (end - start).Normalize();
                var horizontalLength = Math.Sqrt(d.X * d.X + d.Y * d.Y);

                // A nearly vertical segment is snapped to exactly vertical. For example, start
                // (0,0,0) and end (1e-12,0,3) give a horizontal component near 3e-13, so end
                // becomes (0,0,3).
                if (horizontalLength < 1e-9)
                {
                    end = new XYZ(start.X, start.Y, end.Z);
                }

                // Create line for this segment
                var line = Line.CreateBound(start, end);

                // Create family instance with line location
                var instance = doc.Create.NewFamilyInstance(
                    line,
                    symbol,
                    null,
                    StructuralType.Beam
                );
                
                // The family must define each named parameter, because LookupParameter returns
                // null for a missing one and Set is called on the result directly.
                instance.LookupParameter("SF_Member_Id").Set(_member.Id.ToString());
                instance.LookupParameter("SF_Structure_Id").Set(_member.StructureId.ToString());
                instance.LookupParameter("SF_Structure_Name").Set(_member.Structure.Name.ToString());
                instance.LookupParameter("SF_Assembly_Id").Set(_member.AssemblyId.ToString());
                instance.LookupParameter("SF_Assembly_Name").Set(_member.Assembly.Name.ToString());

                instance.LookupParameter("SF_Name").Set(_member.Name);
                instance.LookupParameter("SF_Normal").Set(segment.Normal.ToString());
                instance.LookupParameter("SF_Priority").Set(_member.Priority);

                instance.LookupParameter("Start Extension").Set(segment.StartExtension);
                instance.LookupParameter("End Extension").Set(segment.EndExtension);

                // The member's X justification drives Revit's Z justification. Both offsets are
                // zeroed, so only justification positions the profile relative to the line.
                instance.get_Parameter(BuiltInParameter.Z_JUSTIFICATION).Set((int)(_member.XJustification.ToRevitZJustification()));
                instance.get_Parameter(BuiltInParameter.Z_OFFSET_VALUE).Set(0);
                instance.get_Parameter(BuiltInParameter.Y_JUSTIFICATION).Set((int)(_member.YJustification.ToRevitYJustification()));
                instance.get_Parameter(BuiltInParameter.Y_OFFSET_VALUE).Set(0);

                // Ends 0 and 1 are the start and the end; disallowing joins keeps Revit from
                // trimming or extending the beam at its neighbours.
                StructuralFramingUtils.DisallowJoinAtEnd(instance, 0);
                StructuralFramingUtils.DisallowJoinAtEnd(instance, 1);

                // Regenerating updates FacingOrientation for the new instance before it is
                // measured below.
                doc.Regenerate();

                var normalXYZ = segment.Normal.ToRevitXYZ().Normalize();
                var lineDirection = line.Direction;

                // This is the angle in radians from the segment normal to the current facing,
                // measured about the line direction.
                var rotation = normalXYZ.AngleOnPlaneTo(instance.FacingOrientation, lineDirection);

                // An angle within 1e-9 of a full turn, such as 6.28318530717958, is treated as no
                // rotation.
                if (Math.Abs(rotation) > 2 * Math.PI - 1e-9)
                    rotation = 0;

                instance.LookupParameter("Cross-Section Rotation").Set(rotation);

                _createdElements.Add(instance);
            }
        }

        public List<Element> GetCreatedElements()
        {
            if (_createdElements == null)
                throw new InvalidOperationException("Must run action before collecting elements");

            // Returns a copy, so callers cannot change the recorded list.
            return _createdElements.ToList();
        }
    }
}
