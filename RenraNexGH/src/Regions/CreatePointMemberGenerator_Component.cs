/*
 * Builds a point-based member generator from a point, an optional direction, a ray strategy code,
 * an optional normal, an optional member type and a priority. SolveInstance reads the inputs in
 * index order and converts the Rhino point and vectors to STUDIO types. It maps the code to an
 * IRayLineStrategy and puts the normal, type id and priority into a MemberSetup. The
 * PointMemberGenerator gets the point, strategy and setup, plus a 2D direction when one is given.
 * The generator is then output as GH_MemberGenerator.
 */
using Grasshopper;
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions.Utility;
using Vector2d = STUDIO.Core.Geometry.Vector2d;
using PointMemberGenerator = RenraNex.Regions.Strategies.Face.MemberGen.PointMemberGenerator;
using Point3d = Rhino.Geometry.Point3d;
using Vector3d = Rhino.Geometry.Vector3d;

namespace RenraNexGH.Regions
{
    public class CreatePointMemberGenerator_Component : STUDIOLicensedComponent
    {
        public CreatePointMemberGenerator_Component() : base("Create Point Member Generator", "PtMG",
            "Create a point-based member generator", "RenraNex",
            "04_Regions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Point used to generate member", GH_ParamAccess.item);
            // Vector3d.Unset marks "no direction", and SolveInstance turns it into a null
            // Direction.
            pManager.AddVectorParameter("Direction", "D", "Optional direction for member axis. Region Y will be used if none provided.", GH_ParamAccess.item, Vector3d.Unset );
            pManager.AddIntegerParameter("Ray Strategy", "S", "Ray strategy used to generate member axis. " +
                                                              RayStrategyDescription, GH_ParamAccess.item, 0);
            // As with direction, Unset stands for "no normal" and becomes null.
            pManager.AddVectorParameter("Normal Vector", "V", "Vector representing normal for member",
                GH_ParamAccess.item, Vector3d.Unset);
            pManager.AddParameter(new MemberType_Param(), "Member Type", "MT",
                "The member type for the member", GH_ParamAccess.item);
            // Index 4 is Member Type. Priority is added afterwards, so the index depends on the
            // order of registration.
            pManager[4].Optional = true;
            pManager.AddIntegerParameter("Priority", "P", "Priority of the member", GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberGenerator_Param(), "Member Generator", "MG", "Member Generator",
                GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d point = Point3d.Unset;
            Vector3d direction = Vector3d.Unset;
            int rayStrategyCode = 0;
            Vector3d rawNormal = Vector3d.Unset;
            GH_MemberType ghMemberType = null;
            int priority = 0;

            // The point is the only input needed, so without it nothing is output.
            if (!DA.GetData(0, ref point))
            {
                return;
            }

            DA.GetData(1, ref direction);
            DA.GetData(2, ref rayStrategyCode);
            DA.GetData(3, ref rawNormal);
            DA.GetData(4, ref ghMemberType);
            DA.GetData(5, ref priority);


            var point3d = point.ToStudioPoint3d();

            // Each Unset vector is compared before conversion, so a deliberately zero vector is
            // still converted and passed on.
            var sfDirection = direction == Vector3d.Unset ? null : direction.ToStudioVector3d();
            var normal = rawNormal == Vector3d.Unset ? null : rawNormal.ToStudioVector3d();

            IMemberType memberType = ghMemberType?.Value;

            // Codes 0 to 8 choose a strategy. Any other code falls back to the same strategy as
            // code 0.
            IRayLineStrategy rayLineStrategy = (rayStrategyCode) switch
            {
                0 => new Complete(true),
                1 => new Complete(),
                2 => new SpanOrigin(),
                3 => new FirstPositive(true),
                4 => new FirstPositive(),
                5 => new XPositive(n:2, inclusive:true),
                6 => new XPositive(n:2),
                7 => new XPositive(n:3, inclusive:true),
                8 => new XPositive(n:3),
                _ => new Complete(true)
            };

            // With no member type, Guid.Empty is passed in the MemberSetup.
            Guid typeId = memberType?.Id ?? Guid.Empty;

            // Normal, type id and priority go into a MemberSetup, not separate arguments.
            PointMemberGenerator pointGenerator = new PointMemberGenerator(point3d, rayLineStrategy,
                                                                           new MemberSetup(normal, typeId, priority))
            {
                Direction = sfDirection == null ? null : new Vector2d(sfDirection.X, sfDirection.Y)
            };

            DA.SetData(0, new GH_MemberGenerator(pointGenerator));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("7175832A-6FE5-42FE-9A05-DB632ABA6556");

        /// <summary>
        /// This text is added to the Ray Strategy input description. Its numbering must follow the
        /// switch arms.
        /// </summary>
        private static string RayStrategyDescription =
            "0 = Complete (w/ origin), 1 = Complete (w/o origin), 2 = SpanOrigin, 3 = First Positive (w/ origin), 4 = First Positive (w/o origin), 5 = 2 Positive (w/ origin), 6 = 2 Positive (w/o origin), 7 = 3 Positive (w/ origin), 8 = 3 Positive (w/o origin), ";
    }
}
