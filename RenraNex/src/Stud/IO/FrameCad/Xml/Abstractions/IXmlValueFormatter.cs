/*
 * Formats lengths, points and dates as strings and parses them back, and lengths and points use
 * the XML I/O options both ways. Parsing also covers booleans and any enum type.
 */
using STUDIO.Core.Geometry;
using System;
using System.Xml;

namespace RenraNex.Stud.IO.FrameCad.Xml.Abstractions
{
    public interface IXmlValueFormatter
    {
        string Length(double projectValue, XmlIoOptions ctx);
        string Point(Point3d p, XmlIoOptions ctx);
        string Date(DateTime dt);

        double Length(string s, XmlIoOptions opts);
        Point3d Point(string s, XmlIoOptions opts);
        DateTime Date(string s);
        bool Bool(string s);
        T Enum<T>(string s) where T : struct, Enum;
    }
}
