/*
 * Fills the <framecad> root element with job data and drawing info, then hands each plan to the
 * injected plan converter; Read reverses this into a FrameCadXmlSpec. Enum values travel as their
 * names and the drawn date goes through the formatter's Date methods, while lengths are left to
 * the plan, frame and stick converters through the shared options. A failure that is not already
 * an XmlReadException is wrapped with the root element as context.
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
    /// Writes/reads &lt;framecad&gt; root, which references a single &lt;plan&gt;.
    /// </summary>
    public class RootConverter : IXmlConverter<FrameCadXmlSpec>
    {
        private readonly IXmlConverter<PlanSpec> _plan;
        private readonly IXmlValueFormatter _fmt;

        public RootConverter(IXmlConverter<PlanSpec> plan, IXmlValueFormatter fmt)
        {
            _plan = plan;
            _fmt = fmt;
        }

        /// <summary>
        /// Unlike the other converters, Write creates no element of its own: the caller passes the
        /// root element, and name, jobnum, client and drawing_info go directly onto it.
        /// </summary>
        public void Write(FrameCadXmlSpec spec, XmlElement root, XmlIoOptions ctx)
        {
            // <framecad name="...">
            root.SetAttribute("name", spec.Name);

            // <jobnum>…</jobnum>, <client>…</client>
            root.AddElement("jobnum", spec.JobNumber);
            root.AddElement("client", spec.Client);

            // <drawing_info units=… envelope_ref=… stick_ref=…>
            var drawing = root.AddElement("drawing_info");
            drawing.SetAttribute("units", spec.Units.ToString());
            drawing.SetAttribute("envelope_ref", spec.EnvelopeRef.ToString());
            drawing.SetAttribute("stick_ref", spec.StickRef.ToString());

            // With XmlValueFormatter the date is written as dd-MM-yyyy, which is the only form its
            // Date parser accepts on read.
            drawing.AddElement("datedrawn", _fmt.Date(spec.DateDrawn));

            // <plan> children
            foreach (var pl in spec.Plans)
            {
                _plan.Write(pl, root, ctx);
            }
        }

        public FrameCadXmlSpec Read(XmlElement e, XmlIoOptions opts)
        {
            try
            {
                var name = e.ReqAttr("name");
                var jobnum = e.ReqChild("jobnum").InnerText;
                var client = e.ReqChild("client").InnerText;

                var drawing = e.ReqChild("drawing_info");
                // With XmlValueFormatter, Enum.Parse matches names case-sensitively, so the
                // ToString output written above round-trips, while other casings throw and are
                // wrapped below.
                var units = _fmt.Enum<XmlUnits>(drawing.ReqAttr("units"));
                var envRef = _fmt.Enum<EnvelopeRef>(drawing.ReqAttr("envelope_ref"));
                var stickRef = _fmt.Enum<StickRef>(drawing.ReqAttr("stick_ref"));
                var date = _fmt.Date(drawing.ReqChild("datedrawn").InnerText);

                var plans = e.Children("plan").Select(x => _plan.Read(x, opts)).ToList();

                return new FrameCadXmlSpec
                {
                    Name = name,
                    JobNumber = jobnum,
                    Client = client,
                    Units = units,
                    EnvelopeRef = envRef,
                    StickRef = stickRef,
                    DateDrawn = date,
                    Plans = plans
                };
            }
            catch (Exception ex) when (ex is not XmlReadException)
            {
                throw new XmlReadException(e, "Failed to read FrameCadXmlSpec", ex);
            }
        }
    }
}
