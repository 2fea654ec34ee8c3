/*
 * Converts a tool action to a <tool_action> element that holds a name attribute plus start and end
 * point children, and reads it back. Points are formatted and parsed by the injected formatter
 * with the caller's options. Any failure that is not already an XmlReadException is rethrown as
 * one naming the element.
 */
using System;
using System.Xml;
using RenraNex.Stud.IO.FrameCad.Spec;
using RenraNex.Stud.IO.FrameCad.Xml.Abstractions;
using RenraNex.Stud.IO.FrameCad.Xml.Utilities;

namespace RenraNex.Stud.IO.FrameCad.Xml.V1.Converters
{
    public sealed class ToolActionConverter : IXmlConverter<ToolActionSpec>
    {
        private readonly IXmlValueFormatter _fmt;
        public ToolActionConverter(IXmlValueFormatter fmt) => _fmt = fmt;

        public void Write(ToolActionSpec a, XmlElement parent, XmlIoOptions ctx)
        {
            var actionElement = parent.AddElement("tool_action");
            actionElement.SetAttribute("name", a.Name);
            actionElement.AddElement("start", _fmt.Point(a.Start, ctx));
            actionElement.AddElement("end", _fmt.Point(a.End, ctx));
        }

        public ToolActionSpec Read(XmlElement e, XmlIoOptions opts)
        {
            try
            {
                var name = e.ReqAttr("name");
                // With XmlValueFormatter a point needs exactly three non-empty comma-separated
                // parts, so text like 1,2 raises a FormatException that the catch below wraps.
                var start  = _fmt.Point(e.ReqChild("start").InnerText, opts);
                var end = _fmt.Point(e.ReqChild("end").InnerText, opts);

                return new ToolActionSpec
                {
                    Name = name,
                    Start = start,
                    End = end
                };
            }
            catch (Exception ex) when (ex is not XmlReadException)
            {
                throw new XmlReadException(e, "Failed to read ToolActionSpec", ex);
            }
        }
    }
}
