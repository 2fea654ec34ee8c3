/*
 * Maps a plan spec to a <plan> element that carries its name and one child per frame, and maps it
 * back. Each frame is handed to the injected frame converter with the same options, so units are
 * handled there. Errors other than XmlReadException are wrapped with the plan element as context.
 */
using System;
using System.Linq;
using System.Xml;
using RenraNex.Stud.IO.FrameCad.Spec;
using RenraNex.Stud.IO.FrameCad.Xml.Abstractions;
using RenraNex.Stud.IO.FrameCad.Xml.Utilities;

namespace RenraNex.Stud.IO.FrameCad.Xml.V1.Converters
{
    /// <summary>
    /// Writes/reads a single &lt;plan&gt; element.
    /// </summary>
    public class PlanConverter : IXmlConverter<PlanSpec>
    {
        private readonly IXmlConverter<FrameSpec> _frame;
        private readonly IXmlValueFormatter _fmt;

        public PlanConverter(IXmlConverter<FrameSpec> frame, IXmlValueFormatter fmt)
        {
            _frame = frame;
            _fmt = fmt;
        }

        public void Write(PlanSpec spec, XmlElement parent, XmlIoOptions ctx)
        {
            var plan = parent.AddElement("plan");
            plan.SetAttribute("name", spec.Name);

            foreach (var fr in spec.Frames)
            {
                _frame.Write(fr, plan, ctx);
            }
        }

        public PlanSpec Read(XmlElement e, XmlIoOptions opts)
        {
            try
            {
                var name = e.ReqAttr("name");
                // Children matches <frame> elements at any depth below the plan, in document
                // order, and reads each one through the frame converter.
                var frames = e.Children("frame").Select(x => _frame.Read(x, opts)).ToList();
                return new PlanSpec { Name = name, Frames = frames };
            }
            catch (Exception ex) when (ex is not XmlReadException)
            {
                throw new XmlReadException(e, "Failed to read PlanSpec", ex);
            }
        }
    }
}
