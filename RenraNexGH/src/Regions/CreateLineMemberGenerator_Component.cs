/*
 * Builds a line-based member generator from a curve, a ray strategy code, an optional normal, an
 * optional member type and a priority. SolveInstance reads the inputs in index order, turns the
 * curve into a line and maps the integer code to an IRayLineStrategy. It then packs these into a
 * LineMemberGenerator and outputs it wrapped as GH_MemberGenerator. Missing optional values become
 * null or Guid.Empty rather than errors. Only a missing curve or one that is not a line stops the
 * output.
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
using RenraNex.Regions.FillStrategies.MemberGen;
using Line = STUDIO.Core.Geometry.Line;
using LineMemberGenerator = RenraNex.Regions.FillStrategies.MemberGen.LineMemberGenerator;

namespace RenraNexGH.Regions
{
    public class CreateLineMemberGenerator_Component : STUDIOLicensedComponent
    {
        public CreateLineMemberGenerator_Component() : base("Create Line Member Generator", "LineMG",
            "Create a line based member generator", "RenraNex",
            "04_Regions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Line", "L", "Line used to generate member", GH_ParamAccess.item);
            // The code list built from RayStrategyDescription is shown to users here, so it has to
            // match the switch in SolveInstance.
            pManager.AddIntegerParameter("Ray Strategy", "S", "Ray strategy used to generate member axis. " +
                                                              RayStrategyDescription, GH_ParamAccess.item, 0);
            // Vector3d.Unset is the default so SolveInstance can tell "no normal given" apart from
            // any real vector, including the zero vector.
            pManager.AddVectorParameter("Normal Vector", "V", "Vector representing normal for member",
                GH_ParamAccess.item, Vector3d.Unset);
            pManager.AddParameter(new MemberType_Param(), "Member Type", "MT",
                "The member type for the member", GH_ParamAccess.item);
            // Index 3 is Member Type. It is set before Priority is added, because the index
            // depends on the order of registration.
            pManager[3].Optional = true;
            pManager.AddIntegerParameter("Priority", "P", "Priority of the member", GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberGenerator_Param(), "Member Generator", "MG", "Member Generator",
                GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            int rayStrategyCode = 0;
            Vector3d rawNormal = Vector3d.Unset;
            GH_MemberType ghMemberType = null;
            int priority = 0;

            // The line is the only input needed, so without it nothing is output.
            if (!DA.GetData(0, ref curve))
            {
                return;
            }

            DA.GetData(1, ref rayStrategyCode);
            DA.GetData(2, ref rawNormal);
            DA.GetData(3, ref ghMemberType);
            DA.GetData(4, ref priority);


            // Only curves whose STUDIO conversion gives a Line go on; a polyline or arc gives null
            // here and is reported below.
            Line line = curve.ToSFCurve() as Line;

            if (line == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided curve cannot be converted to a line.");
                return;
            }

            // Unset maps to a null normal, which is what the generator gets when no normal was
            // given.
            Triple normal = rawNormal == Vector3d.Unset ? null : rawNormal.ToTriple();

            IMemberType memberType = ghMemberType?.Value;

            // Codes 0 to 8 choose a strategy. Any other value, such as -1 or 9, falls back to the
            // same strategy as code 0.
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

            // With no member type, Guid.Empty is passed as the type id.
            Guid typeId = memberType?.Id ?? Guid.Empty;

            LineMemberGenerator lineGenerator = new LineMemberGenerator(line, rayLineStrategy, normal, typeId, priority);

            DA.SetData(0, new GH_MemberGenerator(lineGenerator));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("0FA61B2C-D50D-49DF-AE92-6EB50AD8D002");

        /// <summary>
        /// This text is added to the Ray Strategy input description. Its numbering must follow the
        /// switch arms if either changes.
        /// </summary>
        private static string RayStrategyDescription =
            "0 = Complete (w/ origin), 1 = Complete (w/o origin), 2 = SpanOrigin, 3 = First Positive (w/ origin), 4 = First Positive (w/o origin), 5 = 2 Positive (w/ origin), 6 = 2 Positive (w/o origin), 7 = 3 Positive (w/ origin), 8 = 3 Positive (w/o origin), ";
    }
}
