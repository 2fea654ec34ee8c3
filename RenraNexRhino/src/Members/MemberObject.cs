/*
 * Shows a structural member in a Rhino document as a custom curve object. The member data is kept
 * in the object's user data. A cache of display geometry is built from it: mesh, outline curves,
 * label, operation curves, bounding box and colour. Construction and every change of detail level
 * go through ResetDisplayGeometry, which rebuilds the cache for that level and raises a static
 * event. The transform and duplicate overrides keep the cache in step with the curve, and drawing
 * goes through a shared display conduit while the object is being dragged.
 */
using System.Collections.Generic;
using System.Linq;
using  RenraNex;
using RenraNex.Members;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.Input.Custom;
using RenraNexRhino.UI;
using RenraNex.Rhino.Core.Visualization;

using GeometryConversions = STUDIO.RhinoCommon.Extensions.GeometryConversions;
using Plane = STUDIO.Core.Geometry.Plane;

using ColorBy = RenraNex.UI.Utilities.ColorBy;
using Color = System.Drawing.Color;
using Point3d = Rhino.Geometry.Point3d;
using RenraNexRhinoPlugIn = RenraNex.Rhino.RenraNexRhinoPlugIn;

namespace RenraNexRhino.Members
{
    public class MemberObject : CustomCurveObject
    {
        public override string ShortDescription(bool plural)
        {
            if (!plural) { return "member"; }
            return "members";
        }

        #region Properties
        /// <summary>
        /// Read through MemberData on each access, so it depends on a MemberData entry being
        /// present in the attributes.
        /// </summary>
        public Member Member => MemberData.Member;
        public List<Curve> MemberOutline { get; set; }
        public Mesh MemberMesh { get; set; }
        public List<Curve> OperationCurves { get; set; }

        public TextEntity MemberLabel { get; set; }
        public BoundingBox BoundingBox { get; set; }

        public Color Color { get; private set; }

        public MemberDetailLevel DetailLevel
        {
            get => MemberData.DetailLevel;
            // Setting the level rebuilds all cached display geometry at once, so the change shows
            // on the next redraw without a separate reset call.
            set
            {
                MemberData.DetailLevel = value;
                ResetDisplayGeometry();
            }
        }

        public MemberData MemberData
        {
            get
            {
                return Attributes.UserData.Find(typeof(MemberData)) as MemberData;
            }
            set
            {
                // A null value is ignored and any existing data stays. Otherwise every MemberData
                // entry is removed before the new one is added, so the getter's Find returns the
                // value just set rather than an older one.
                if (value != null)
                {
                    while (Attributes.UserData.Find(typeof(MemberData)) is MemberData) Attributes.UserData.Remove(Attributes.UserData.Find(typeof(MemberData)));

                    Attributes.UserData.Add(value);
                }
            }
        }
        #endregion Properties

        // Required for serialization
        public MemberObject() { }

        /// <summary>
        /// Uses the member's analytical axis, converted to a Rhino curve, as the object's curve
        /// geometry.
        /// </summary>
        public MemberObject(MemberData memberData) : this(memberData, GeometryConversions.ToRhinoCurve(memberData.Member.Axis.Analytical)) { }

        public MemberObject(MemberData memberData, Curve axis) : base(axis)
        {
            // Added straight to user data rather than through the setter, because the display
            // reset below reads the member and detail level from it.
            Attributes.UserData.Add(memberData);

            ResetDisplayGeometry();

            // The colour depends on the plug-in's user setting for colouring members. Any failure
            // while reading that setting or computing the colour leaves the member black.
            try
            {
                Color = ColorBy.GetMemberColor(RenraNexRhinoPlugIn.RhinoViewModel.UserSettings.ColorMembersBy, Member);
            }
            catch
            { Color = System.Drawing.Color.Black; }

            if (memberData.Member != null)
                Name = memberData.Member.Name;
        }

#region Basecode
        protected override IEnumerable<ObjRef> OnPick(PickContext context)
        {
            return base.OnPick(context);
        }

        protected override void OnDraw(DrawEventArgs e)
        {
            // The plain curve is drawn only at detail level None. At any other level this method
            // draws nothing unless the object is being dynamically transformed; then the conduit
            // is refreshed with this object's state and draws it into the current pipeline.
            if (DetailLevel == MemberDetailLevel.None) base.OnDraw(e);

            //Try to draw custom display feature
            if (this.HasDynamicTransform)
            {
                MemberDisplayConduit.Instance.UpdateState(this);
                MemberDisplayConduit.Instance.DrawMember(this, e.Display);
            }
        }

        protected override void OnTransform(Transform transform)
        {
            base.OnTransform(transform);
            // BoundingBox is a struct returned by copy, so it is transformed as a local and
            // assigned back. Transforming the property's result directly would change only a
            // temporary copy.
            var box = BoundingBox;
            box.Transform(transform);
            BoundingBox = box;

            // Each cached piece is transformed in place, so it follows the curve without being
            // rebuilt from the member. Pieces that are null at the current detail level are
            // skipped.
            MemberMesh?.Transform(transform);
            MemberLabel?.Transform(transform);

            OperationCurves?.ForEach(c => c.Transform(transform));
            MemberOutline?.ForEach(c => c.Transform(transform));
        }

        protected override void OnDuplicate(RhinoObject source)
        {
            base.OnDuplicate(source);
            var memberSource = source as MemberObject;

            // Deep copies keep the duplicate's cached geometry separate, so transforming one
            // object does not move the other's mesh or curves.
            if (memberSource != null)
            {
                this.Color = memberSource.Color;
                this.BoundingBox = memberSource.BoundingBox;
                this.MemberMesh = memberSource.MemberMesh?.DuplicateMesh();
                this.MemberLabel = memberSource.MemberLabel?.Duplicate() as TextEntity;
                this.OperationCurves = memberSource.OperationCurves?.Select(c => c.DuplicateCurve()).ToList();
                this.MemberOutline = memberSource.MemberOutline?.Select(c => c.DuplicateCurve()).ToList();
            }
        }

        public void ResetDisplayGeometry()
        {
            try
            {
                // Each level sets all four cached pieces and clears the ones it does not use, so
                // nothing left from a previous level is drawn. Detailed and Full make the same
                // calls; any difference between them lies in what DetailLevel.ToMeshDetailLevel
                // returns.
                switch (DetailLevel)
                {
                    case MemberDetailLevel.None:
                        MemberMesh = null;
                        MemberOutline = null;
                        MemberLabel = null;
                        OperationCurves = null;
                        break;
                    case MemberDetailLevel.Simple:
                        MemberMesh = RhinoMemberVisualizer.GetMesh(Member, DetailLevel.ToMeshDetailLevel());
                        MemberOutline = RhinoMemberVisualizer.GetOutline(Member, DetailLevel.ToMeshDetailLevel());
                        MemberLabel = null;
                        OperationCurves = null;
                        break;
                    case MemberDetailLevel.Detailed:
                        MemberMesh = RhinoMemberVisualizer.GetMesh(Member, DetailLevel.ToMeshDetailLevel());
                        MemberOutline = RhinoMemberVisualizer.GetOutline(Member, DetailLevel.ToMeshDetailLevel());
                        MemberLabel = RhinoMemberVisualizer.GetLabel(Member);
                        OperationCurves = RhinoMemberVisualizer.GetCurves(Member);
                        break;
                    case MemberDetailLevel.Full:
                        MemberMesh = RhinoMemberVisualizer.GetMesh(Member, DetailLevel.ToMeshDetailLevel());
                        MemberOutline = RhinoMemberVisualizer.GetOutline(Member, DetailLevel.ToMeshDetailLevel());
                        MemberLabel = RhinoMemberVisualizer.GetLabel(Member);
                        OperationCurves = RhinoMemberVisualizer.GetCurves(Member);
                        break;
                }

                // If any call above throws, the cached box keeps its earlier value and only the
                // colour is reset to black in the catch.
                BoundingBox = CalculateBoundingBox();

                Color = ColorBy.GetMemberColor(RenraNexRhinoPlugIn.RhinoViewModel.UserSettings.ColorMembersBy, Member);
            }
            catch
            { Color = System.Drawing.Color.Black; }

            // Raised whether or not the rebuild succeeded. The event is static, so one handler
            // hears resets from every member object.
            OnDisplayReset?.Invoke(this, new DisplayResetEventArgs(this));
        }

        /// <summary>
        /// Takes the member's own bounding box relative to the XY plane, converts it to a Rhino box
        /// and then to an axis-aligned box. Any failure yields BoundingBox.Empty.
        /// </summary>
        private BoundingBox CalculateBoundingBox()
        {
            try
            {
                var box = GeometryConversions.ToRhinoBox(Member.GetBoundingBox(Plane.XY));
                return box.BoundingBox;
            }
            catch { return BoundingBox.Empty; }
        }



        #endregion Basecode


        #region Cleanup
        // Associated Event
        public delegate void OnDisplayResetEvent(object sender, DisplayResetEventArgs e);
        // Static variable to register to the event
        public static event OnDisplayResetEvent OnDisplayReset;

        protected override bool GetTightBoundingBox(ref BoundingBox tightBox, bool growBox, Transform xform)
        {
            return base.GetTightBoundingBox(ref tightBox, growBox, xform);
        }

        /// <summary>
        /// Returns the cached box built from the member, so the extents cover the member's body and
        /// not just its axis curve. The viewport argument is not used.
        /// </summary>
        protected override BoundingBox GetBoundingBox(RhinoViewport viewport)
        {
            return BoundingBox;
        }
        #endregion Cleanup
    }
}
