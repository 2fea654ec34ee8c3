/*
 * Draws name labels for planar assemblies in model space, as a singleton through the base class's
 * Instance. Refresh gathers the distinct assemblies of every drawable member cached by the base
 * class. It builds one text label per planar assembly and groups the labels by assembly color.
 * PostDrawObjects rebuilds those groups when ShouldRefresh is set, then draws each label in its
 * group's color.
 */
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using RenraNex.Assemblies;
using RenraNex.Projects;
using RenraNexRhino.Members;
using RenraNexRhinoCommon.Drawing;
using STUDIO.RhinoCommon.Extensions;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexRhino.UI
{
    public class AssemblyDisplayConduit : MemberDisplayConduitBase<AssemblyDisplayConduit>
    {
        /// <summary>
        /// Replaced as a whole on each Refresh, not updated in place, so labels of assemblies that
        /// no longer have drawable members drop out.
        /// </summary>
        private Dictionary<Color, List<TextEntity>> _labels = new Dictionary<Color, List<TextEntity>>();

        public AssemblyDisplayConduit()
        {
            SpaceFilter = ActiveSpace.ModelSpace;
        }

        protected override void Refresh()
        {
            // Distinct keeps an assembly shared by several members from getting one label per
            // member. A member with no assembly yields null, which the `as` cast below turns into
            // a skip.
            IEnumerable<IAssembly> assemblies = _memberObjects.Values
                .Where(m => ShouldDraw(m))
                .Select(m => m.Member.Assembly)
                .Distinct();

            _labels = BuildLabels(assemblies);
            base.Refresh();
        }

        public override void Clear()
        {
            _labels.Clear();
            base.Clear();
        }

        private Dictionary<Color, List<TextEntity>> BuildLabels(IEnumerable<IAssembly> assemblies)
        {
            Dictionary<Color, List<TextEntity>> labels = new Dictionary<Color, List<TextEntity>>();

            foreach (IAssembly assembly in assemblies)
            {
                IPlanarAssembly planarAssembly = assembly as IPlanarAssembly;
                if (planarAssembly == null)
                {
                    continue;
                }

                Plane plane = GeometryConversions.ToRhinoPlane(planarAssembly.Plane);

                // Lift the label just above the widest member so it isn't hidden inside the framing.
                double maxWidth = assembly.GetMembers()
                    .Select(m => m.MemberType)
                    .Where(mt => mt != null)
                    .Select(mt => mt.Width)
                    .DefaultIfEmpty()
                    .Max();
                // For example, a widest member of width 100 moves the origin 51 along the plane
                // normal. With no typed members, DefaultIfEmpty gives 0 and the label stays on the
                // plane.
                plane.Origin += plane.ZAxis * (maxWidth * 0.51);

                // Assumes every planar assembly is also an IRenraNexObject; any other kind
                // throws here.
                IRenraNexObject renraNexObject = (IRenraNexObject)assembly;
                TextEntity label = TextEntity.Create(renraNexObject.Name, plane, RenraNexDimensionStyles.AssemblyLabel(), false, 0d, 0d);

                List<TextEntity> colorLabels;
                // Groups labels by color so that PostDrawObjects draws each group with one color
                // value.
                if (labels.TryGetValue(renraNexObject.Color, out colorLabels))
                {
                    colorLabels.Add(label);
                }
                else
                {
                    labels.Add(renraNexObject.Color, new List<TextEntity>(1) { label });
                }
            }

            return labels;
        }

        protected override void PostDrawObjects(DrawEventArgs e)
        {
            base.PostDrawObjects(e);

            // Rebuilding happens inside the draw callback, so changes flagged since the last frame
            // show in this frame. Refresh clears the flag.
            if (ShouldRefresh)
            {
                Refresh();
            }

            foreach (KeyValuePair<Color, List<TextEntity>> pair in _labels)
            {
                foreach (TextEntity label in pair.Value)
                {
                    e.Display.DrawAnnotation(label, pair.Key);
                }
            }
        }
    }
}
