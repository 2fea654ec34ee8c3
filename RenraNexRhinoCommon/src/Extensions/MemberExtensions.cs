/*
 * Routes each geometry request for a member to its type's extension methods by matching the
 * runtime type against the stud, HSS and rib types. Any other type yields null. Where a type has
 * no detailed form, the detail variants fall back to the plain Brep or mesh. A failing stud
 * detailed Brep is rethrown as a generic exception, while a failing stud detail mesh is replaced
 * by the plain mesh. The member plane is built from the axis and normal without dispatch.
 */
using System.Collections.Generic;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Members;

namespace RenraNexRhinoCommon.Extensions
{
    public static class MemberExtensions
    {
        

        /// <summary>
        /// Only stud members produce an outline; HSS, rib and unknown types return null, the
        /// unknown ones through the return after the switch.
        /// </summary>
        public static List<Curve> GetMemberOutline(this Member member)
        {
            switch (member.MemberType)
            {
                case StudMemberType _:
                    return (member.MemberType as StudMemberType).GetMemberOutline(member);
                case HSSMemberType _:
                    return null;
                case RibMemberType _:
                    return null;
            }

            return null;
        }

        /// <summary>
        /// A member with no matching type gets null, so callers need to check the result before
        /// indexing it.
        /// </summary>
        public static List<Brep> GetBrep(this Member member)
        {
            switch (member.MemberType)
            {
                case StudMemberType _:
                    return (member.MemberType as StudMemberType).GetBrep(member);
                case HSSMemberType _:
                    return (member.MemberType as HSSMemberType).GetBrep(member);
                case RibMemberType _:
                    return (member.MemberType as RibMemberType).GetBrep(member);
                default:
                    return null;
            }
        }

        /// <summary>
        /// HSS and rib types have no detailed Brep, so their plain Brep is returned.
        /// </summary>
        public static List<Brep> GetVeryDetailBrep(this Member member)
        {
            switch (member.MemberType)
            {
                case StudMemberType _:
                    // Any failure is rethrown as a plain Exception with a fixed message, and the
                    // original exception is not attached as an inner exception.
                    try
                    {
                        return (member.MemberType as StudMemberType).GetVeryDetailBrep(member);
                    }
                    catch
                    {
                        throw new System.Exception("Failed to create detailed brep");
                    }
                case HSSMemberType _:
                    return (member.MemberType as HSSMemberType).GetBrep(member);
                case RibMemberType _:
                    return (member.MemberType as RibMemberType).GetBrep(member);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Uses the same dispatch as GetVeryDetailBrep but calls the stud's GetDetailBrep; HSS and
        /// rib types again fall back to the plain Brep.
        /// </summary>
        public static List<Brep> GetDetailBrep(this Member member)
        {
            switch (member.MemberType)
            {
                case StudMemberType _:
                    try
                    {
                        return (member.MemberType as StudMemberType).GetDetailBrep(member);
                    }
                    catch
                    {
                        throw new System.Exception("Failed to create detailed brep");
                    }
                case HSSMemberType _:
                    return (member.MemberType as HSSMemberType).GetBrep(member);
                case RibMemberType _:
                    return (member.MemberType as RibMemberType).GetBrep(member);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unknown member types give null rather than an empty mesh.
        /// </summary>
        public static Mesh GetMesh(this Member member)
        {
            switch (member.MemberType)
            {
                case StudMemberType _:
                    return (member.MemberType as StudMemberType).GetMesh(member);
                case HSSMemberType _:
                    return (member.MemberType as HSSMemberType).GetMesh(member);
                case RibMemberType _:
                    return (member.MemberType as RibMemberType).GetMesh(member);
                default:
                    return null;
            }
        }


        public static Mesh GetDetailMesh(this Member member)
        {
            switch (member.MemberType)
            {
                case StudMemberType _:
                    // Unlike the detailed Brep methods, a failing stud detail mesh is not
                    // rethrown. The plain stud mesh is returned instead, so this method throws
                    // only if that fallback also fails.
                    try
                    {
                        return (member.MemberType as StudMemberType).GetDetailMesh(member);
                    }
                    catch
                    {
                        return (member.MemberType as StudMemberType).GetMesh(member);
                    }
                case HSSMemberType _:
                    return (member.MemberType as HSSMemberType).GetMesh(member);
                case RibMemberType _:
                    return (member.MemberType as RibMemberType).GetMesh(member);
                default:
                    return null;
            }
        }

        /// <summary>
        /// HSS members give an empty list, rib members give their rib operations' curves, and
        /// unknown types give null.
        /// </summary>
        public static List<Curve> GetMemberCurves(this Member member)
        {
            switch (member.MemberType)
            {
                case StudMemberType _:
                    return (member.MemberType as StudMemberType).GetMemberCurves(member);
                case HSSMemberType _:
                    return (member.MemberType as HSSMemberType).GetMemberCurves(member);
                case RibMemberType _:
                    return (member.MemberType as RibMemberType).GetMemberCurves(member);
                default:
                    return null;
            }
        }

        public static GeometryBase Get2DRepresentation(this Member member)
        {
            switch (member.MemberType)
            {
                case StudMemberType _:
                    return (member.MemberType as StudMemberType).Get2DRepresentation(member);
                case HSSMemberType _:
                    return (member.MemberType as HSSMemberType).Get2DRepresentation(member);
                case RibMemberType _:
                    return (member.MemberType as RibMemberType).Get2DRepresentation(member);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unknown member types get no label and return null.
        /// </summary>
        public static TextEntity GetMemberLabel(this Member member)
        {
            switch (member.MemberType)
            {
                case StudMemberType _:
                    return (member.MemberType as StudMemberType).GetMemberLabel(member);
                case HSSMemberType _:
                    return (member.MemberType as HSSMemberType).GetMemberLabel(member);

                case RibMemberType _:
                    return (member.MemberType as RibMemberType).GetMemberLabel(member);
                default:
                    return null;
            }
        }

        public static Plane GetMemberPlane(this Member member)
        {
            var axis = (member.Axis as STUDIO.Core.Geometry.Line).ToRhinoLine();
            var normal = member.Normal.ToVector3d();
            // The origin is the midpoint of the axis line, at parameter 0.5.
            var midPoint = axis.PointAt(0.5);
            var zAxis = axis.Direction;
            // X runs along the axis and Y along axis × normal, and the plane's Z is X × Y. For a
            // normal perpendicular to the axis, a × (a × n) = -|a|²n, so Z points opposite the
            // member normal.
            return new Plane(midPoint, zAxis, Vector3d.CrossProduct(zAxis, normal));
        }
    }
}
