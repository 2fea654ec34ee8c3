/*
 * Converts one stick spec to a <stick> element and back. Name, type and gauge are attributes, the
 * start and end points and the flipped flag are child text, and the section dimensions and shape
 * are attributes of a <profile> child. All numeric values go through the injected formatter's
 * Length and Point methods with the caller's options, so unit conversion happens in one place.
 * Read requires every attribute and child, and wraps any failure that is not an XmlReadException
 * with the stick element as context.
 */
using System;
using RenraNex.Stud.IO.FrameCad.Spec;
using RenraNex.Stud.IO.FrameCad.Xml.Abstractions;
using RenraNex.Stud.IO.FrameCad.Xml.Utilities;
using System.Xml;
using RenraNex.Stud.IO.FrameCad.Xml.Format;

namespace RenraNex.Stud.IO.FrameCad.Xml.V1.Converters
{
    /// <summary>
    /// Converts a <see cref="StickSpec"/> to/from its FrameCAD V1 XML element (<c>&lt;stick&gt;</c>).
    /// </summary>
    public class StickConverter : IXmlConverter<StickSpec>
    {
        private readonly IXmlValueFormatter _fmt;

        public StickConverter(IXmlValueFormatter fmt) => _fmt = fmt;

        public void Write(StickSpec spec, XmlElement parent, XmlIoOptions ctx)
        {
            var stickElement = parent.AddElement("stick");
            stickElement.SetAttribute("name",   spec.Name);
            stickElement.SetAttribute("type",   spec.Type.ToString());
            // Gauge is written as a length, so it is scaled by the unit factor like the profile
            // dimensions. With XmlValueFormatter at most three decimals are kept, e.g. a converted
            // 0.7556 becomes 0.756.
            stickElement.SetAttribute("gauge",  _fmt.Length(spec.Gauge, ctx));

            stickElement.AddElement("start",    _fmt.Point(spec.Start, ctx));
            stickElement.AddElement("end",      _fmt.Point(spec.End, ctx));

            var profileElement = stickElement.AddElement("profile");
            profileElement.SetAttribute("web",      _fmt.Length(spec.Profile.Web, ctx));
            profileElement.SetAttribute("l_flange", _fmt.Length(spec.Profile.LeftFlange, ctx));
            profileElement.SetAttribute("r_flange", _fmt.Length(spec.Profile.RightFlange, ctx));
            profileElement.SetAttribute("l_lip",    _fmt.Length(spec.Profile.LeftLip, ctx));
            profileElement.SetAttribute("r_lip",    _fmt.Length(spec.Profile.RightLip, ctx));
            profileElement.SetAttribute("shape",    spec.Profile.Shape.ToString());

            // bool.ToString writes True or False. With XmlValueFormatter, Read lowercases the text
            // before matching, so both values round-trip, and yes/no, 1/0 and y/n are accepted as
            // well.
            stickElement.AddElement("flipped", spec.Flipped.ToString());
        }

        public StickSpec Read(XmlElement e, XmlIoOptions opts)
        {
            try
            {
                var name   = e.ReqAttr("name");
                var type   = _fmt.Enum<StickType>(e.ReqAttr("type"));
                var gauge  = _fmt.Length(e.ReqAttr("gauge"), opts);
                var start  = _fmt.Point(e.ReqChild("start").InnerText, opts);
                var end    = _fmt.Point(e.ReqChild("end").InnerText, opts);
                var flip   = _fmt.Bool(e.ReqChild("flipped").InnerText);

                var p      = e.ReqChild("profile");
                var web    = _fmt.Length(p.ReqAttr("web"), opts);
                var leftFlange = _fmt.Length(p.ReqAttr("l_flange"), opts);
                var rightFlange = _fmt.Length(p.ReqAttr("r_flange"), opts);
                var leftLip = _fmt.Length(p.ReqAttr("l_lip"), opts);
                var rightLip = _fmt.Length(p.ReqAttr("r_lip"), opts);
                // The StickProfile arguments are positional, so their order must stay web, left
                // flange, right flange, left lip, right lip, shape.
                var shape  = _fmt.Enum<StickShape>(p.ReqAttr("shape"));

                return new StickSpec
                {
                    Name   = name,
                    Type   = type,
                    Gauge  = gauge,
                    Start  = start,
                    End    = end,
                    Flipped= flip,
                    Profile= new StickProfile(web, leftFlange, rightFlange, leftLip, rightLip, shape)
                };
            }
            catch (Exception ex) when (ex is not XmlReadException)
            {
                throw new XmlReadException(e, "Failed to read StickSpec", ex);
            }
        }
    }
}
