using System;
using System.Linq;
using System.Xml;

using STUDIO.Core.Geometry;

using RenraNex.Stud.IO.FrameCad.Spec;
using RenraNex.Stud.IO.FrameCad.Xml.Abstractions;
using RenraNex.Stud.IO.FrameCad.Xml.Format;
using RenraNex.Stud.IO.FrameCad.Xml.Utilities;

namespace RenraNex.Stud.IO.FrameCad.Xml.V1.Converters
{
    /// <summary>
    /// Writes a <c>&lt;frame&gt;</c> element (elevation, envelope, sticks, tools) under the given parent,
    /// and reads the same element back into a <see cref="FrameSpec"/>.
    /// </summary>
    public class FrameConverter : IXmlConverter<FrameSpec>
    {
        private readonly IXmlConverter<StickSpec> _stick;
        private readonly IXmlConverter<ToolActionSpec> _tool;
        private readonly XmlValueFormatter _fmt;

        public FrameConverter(
            IXmlConverter<StickSpec> stick,
            IXmlConverter<ToolActionSpec> tool,
            XmlValueFormatter fmt)
        {
            _stick = stick;      // e.g., StickConverter
            _tool  = tool;       // e.g., ToolActionConverter
            _fmt   = fmt;        // helper for all scalar conversions
        }

        /// <summary>
        /// Serializes <paramref name="spec"/> into the given parent element using the
        /// round-trip FrameCAD V1 format (closed envelope, dedupe-once rule).
        /// </summary>
        public void Write(FrameSpec spec, XmlElement parent, XmlIoOptions ctx)
        {
            // The frame element is appended to the parent before any child is written, so a throw
            // partway through leaves a partial frame in the document.
            var frameElement = parent.AddElement("frame");
            frameElement.SetAttribute("name", spec.Name);
            frameElement.SetAttribute("type", spec.Type.ToString()); // keep enum name as-is

            // <elevation>…</elevation>
            frameElement.AddElement("elevation", _fmt.Length(spec.Elevation.GetValueOrDefault(), ctx));

            // <envelope>
            var envelopeElement = frameElement.AddElement("envelope");

            // Write all points EXCEPT the last — matching FrameCAD V1 deduplication
            foreach (var point in spec.Envelope.Points.Take(spec.Envelope.Points.Count - 1))
            {
                // Writes Count-1 vertices, dropping the closing point; Read appends the first
                // vertex again, so a closed 5-point envelope writes 4 vertices and reads back as
                // 5.
                envelopeElement.AddElement("vertex", _fmt.Point(point, ctx));
            }

            // <stick> children
            foreach (var stick in spec.Sticks)
            {
                // Sticks are written as direct children of the frame, after the envelope, so Read
                // finds them with Children("stick").
                _stick.Write(stick, frameElement, ctx);
            }

            // <tool_action> children
            foreach (var action in spec.Tools)
            {
                _tool.Write(action, frameElement, ctx);
            }
        }

        /// <summary>
        /// Reads a FrameCAD V1 <c>&lt;frame&gt;</c> element into a <see cref="FrameSpec"/>.
        /// </summary>
        public FrameSpec Read(XmlElement element, XmlIoOptions opts)
        {
            try
            {
                // An empty <envelope> makes First() throw below, which surfaces as an
                // XmlReadException for this frame.
                var name = element.ReqAttr("name");
                var type = _fmt.Enum<FrameType>(element.ReqAttr("type"));
                var elev = _fmt.Length(element.ReqChild("elevation").InnerText, opts);

                // Base points (no closing duplicate)
                var baseVertices = element.ReqChild("envelope")
                    .Children("vertex")
                    .Select(x => _fmt.Point(x.InnerText, opts))
                    .ToList();

                // CLOSED Polyline for spec (lossless round-trip)
                var envelope = new Polyline(baseVertices.Concat(new[] { baseVertices.First() }).ToList());

                // Children searches all descendants by tag name, so any nested <stick> element
                // would also be picked up here.
                var sticks      = element.Children("stick")
                                           .Select(x => _stick.Read(x, opts))
                                           .ToList();

                var toolActions = element.Children("tool_action")
                                           .Select(x => _tool.Read(x, opts))
                                           .ToList();

                return new FrameSpec
                {
                    Name = name,
                    Type = type,
                    Elevation = elev,
                    Envelope = envelope,     // closed
                    Sticks = sticks,
                    Tools  = toolActions
                };
            }
            catch (Exception ex) when (ex is not XmlReadException)
            {
                // Wraps only foreign exceptions; an XmlReadException from a nested converter
                // passes through with its own element location.
                throw new XmlReadException(element, "Failed to read FrameSpec", ex);
            }
        }
    }
}
