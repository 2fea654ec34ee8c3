/*
 * Exposes a member's operation curves face by face. It reads one member and builds
 * StudMemberTypeHelpers.OperationCurves3d from it. For each of five stud profile faces (web, both
 * flanges, both lips), it converts that face's curves to Rhino curves and sets them on that face's
 * own output. The face keys come from the Face helper, which reads the index off a stud punch so
 * that both agree on the mapping.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Stud;
using RenraNex.Stud.Operations;
using StudMemberTypeHelpers = RenraNex.Members.StudMemberTypeHelpers;
using STUDIO.RhinoCommon.Extensions;
using System.Drawing;
using STUDIO.GH.Components;

namespace RenraNexGH.Members
{
  public class GetDetailMemberGeometry_Component : STUDIOLicensedComponent
  {
    public GetDetailMemberGeometry_Component()
      : base(
        "Get Member Detail",
        "MemDet",
        "Get detailed geometric represenation of a member",
        "RenraNex", "01_Members")
    { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Member_Param(), "Member", "M", "Member to get Geometry", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Member Brep", "B", "Member brep", GH_ParamAccess.list);
      pManager.AddCurveParameter("Web Curves", "W", "Web curves", GH_ParamAccess.list);
      pManager.AddCurveParameter("Left Flange Curves", "LF", "Web curves", GH_ParamAccess.list);
      pManager.AddCurveParameter("Right Flange Curves", "RF", "Web curves", GH_ParamAccess.list);
      pManager.AddCurveParameter("Left Lip Curves", "LL", "Web curves", GH_ParamAccess.list);
      pManager.AddCurveParameter("Right Lip Curves", "RL", "Web curves", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Member memberGH = null;

      if (!DA.GetData(0, ref memberGH)) return;

      Member member = memberGH.Value;

      // All five outputs read from this one object, which is built once per solve.
      StudMemberTypeHelpers.OperationCurves3d operationCurves =
        new StudMemberTypeHelpers.OperationCurves3d(member);

      // FaceCurves is keyed by the integer face index, so each lookup first turns the enum face
      // into that index. Outputs 1 to 5 hold the web, left flange, right flange, left lip and
      // right lip in that order.
      DA.SetDataList(1, operationCurves.FaceCurves[Face(StudProfileFace.Web)].Select(c => c.ToRhinoCurve()));
      DA.SetDataList(2, operationCurves.FaceCurves[Face(StudProfileFace.LeftFlange)].Select(c => c.ToRhinoCurve()));
      DA.SetDataList(3, operationCurves.FaceCurves[Face(StudProfileFace.RightFlange)].Select(c => c.ToRhinoCurve()));
      DA.SetDataList(4, operationCurves.FaceCurves[Face(StudProfileFace.LeftLip)].Select(c => c.ToRhinoCurve()));
      DA.SetDataList(5, operationCurves.FaceCurves[Face(StudProfileFace.RightLip)].Select(c => c.ToRhinoCurve()));

    }

    /// <summary>The profile face index of a stud face, as the stud punches place their shapes.</summary>
    private static int Face(StudProfileFace face) => new StudOperationPunch(face, 0, null).FaceIndex;

    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.GetMemberGeometry;

    public override Guid ComponentGuid => new Guid("74d7a8eb-9d70-4287-b0fa-24a4e8fd59cd");
  }
}
