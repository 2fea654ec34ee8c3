/*
 * Builds a drawing and a layout page for each distinct frame that the picked members belong to.
 * Each frame's FrameDrawing is generated and baked on its own plane in model space. A page is then
 * made from the SF_Template layout if one exists, or as a new 17 by 11 page, and one Top detail is
 * zoomed onto the drawing. Title data is stored as user strings on the page, and the previously
 * active view is restored after each page.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Documents;
using RenraNex.Assemblies;
using RenraNexRhinoCommon.Drawing;
using System.Linq;

namespace RenraNexRhino.Members.Commands
{
    public class MakeFrameDrawingCommand : Command
    {
        static MakeFrameDrawingCommand _instance;
        public MakeFrameDrawingCommand()
        {
            _instance = this;
        }

        public static MakeFrameDrawingCommand Instance => _instance;

        public override string EnglishName => "MakeFrameDrawing";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            string prompt = "Select members to add an operations to";
            var getter = new GetMemberObject();
            var result = getter.GetMemberObjects(prompt, 1, 0, out var memberObjects);
            if (result != Result.Success) { return result; }

            // Distinct runs before the type test, so several members of one frame give a single
            // drawing, and members whose assembly is not a Frame are dropped.
            var frames = memberObjects.Select(mo => mo.Member.Assembly).Distinct().Where(a => a is Frame).Select(a => a as Frame).ToList();

            var view = doc.Views.ActiveView;
            var projectName = doc.Name;
            for (int i = 0; i < frames.Count; i++)
            {
                var frame = frames[i];
                // Drawings are spaced 1000 units apart along X; e.g. the third frame (i = 2) is
                // placed at (2000, 1000, 0).
                var plane = new Plane(new Point3d(i * 1000,1000,0), Vector3d.XAxis, Vector3d.YAxis);
                var drawing = new FrameDrawing(frame, plane);

                drawing.Generate();
                drawing.Bake();

                var frameName = frame.Name;
                var machineName = frame.GetMembers()[0].MemberType.Name;
                // Page sizes and detail corners below are in inches.
                doc.PageUnitSystem = UnitSystem.Inches;
                var dwgPageView = doc.Views.Find("SF_Template", true) as RhinoPageView;
                RhinoPageView pageView;
                if (dwgPageView == null)
                {
                    pageView = doc.Views.AddPageView(frameName, 17, 11);
                }
                else
                {
                    pageView = dwgPageView.Duplicate(true);
                    pageView.PageName = frameName;
                }

                var bb = drawing.GetBoundingBox(plane);

                if (pageView != null)
                {
                    // The corners assume a 17 by 11 sheet and leave a 0.25 inch margin on each
                    // side, from (0.25, 10.75) to (16.75, 0.25).
                    var d1 = new Point2d(0.25, 10.75);
                    var d2 = new Point2d(16.75, 0.25);
                    var detailView = pageView.AddDetailView("ModelView", d1, d2, DefinedViewportProjection.Top);
                    if (detailView != null)
                    {
                        pageView.SetActiveDetail(detailView.Id);
                        detailView.Viewport.ZoomBoundingBox(new BoundingBox(bb.GetCorners()));
                        // Locking the projection after zooming keeps the detail framed on the
                        // drawing's bounding box.
                        detailView.DetailGeometry.IsProjectionLocked = true;
                        detailView.Viewport.DisplayMode = Rhino.Display.DisplayModeDescription.FindByName("Ghosted");
                        detailView.CommitChanges();
                        detailView.CommitViewportChanges();
                        pageView.SetPageAsActive();
                    }

                    pageView.MainViewport.SetUserString("PROJECT", projectName);
                    pageView.MainViewport.SetUserString("FRAME", frameName);
                    pageView.MainViewport.SetUserString("MACHINE", machineName);
                    pageView.MainViewport.SetUserString("MATERIAL", "_");

                    doc.Views.ActiveView = view;
                    doc.Views.Redraw();
                }
            }
            doc.Views.Redraw();
            return Result.Success;
        }
    }
}
