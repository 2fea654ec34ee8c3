/*
 * Widens the Rhino viewport's bounding box to cover the mesh of the held member object, so the
 * view's clipping planes leave room for it.
 */
using Rhino;
using Rhino.Display;
using Rhino.Geometry;

namespace RenraNexRhino.Members
{
    public class MemberDisplayConduit : DisplayConduit
    {
        public MemberObject MemberObject { get; set; }

        public MemberDisplayConduit(MemberObject memberObject)
        {
            MemberObject = memberObject;
        }

        protected override void CalculateBoundingBox(CalculateBoundingBoxEventArgs e)
        {
            if (MemberObject != null)
            {
                var meshGeometry = MemberObject.MemberMesh;
                // Passing false asks for a fast bounding box, which may be looser than the exact
                // one; when the member or its mesh is null, nothing is added.
                if (meshGeometry != null)
                    e.IncludeBoundingBox(meshGeometry.GetBoundingBox(false));
            }
        }
    }
}
