using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace RenraNex.Stud.IO.FrameCad.Xml.Utilities
{
    /// <summary>
    /// Lightweight XML helpers used by the V1 converters.
    /// </summary>
    internal static class XmlExtensions
    {
        /// <summary>
        /// Creates a child element with optional inner text.
        /// </summary>
        public static XmlElement AddElement(this XmlElement parent, string name, string? innerText = null)
        {
            // The parent must belong to a document; the null-forgiving operator only silences the
            // compiler.
            var el = parent.OwnerDocument!.CreateElement(name);
            // With null inner text the element is left empty, which is how optional text fields
            // are written.
            if (innerText != null) el.InnerText = innerText;
            parent.AppendChild(el);
            return el;
        }

        /// <summary>
        /// Gets a raw attribute (returns null if not present).
        /// </summary>
        public static string? Attr(this XmlElement e, string name) => e.HasAttribute(name) ? e.GetAttribute(name) : null;

        /// <summary>
        /// Gets a required attribute or throws <see cref="XmlReadException"/>.
        /// </summary>
        public static string ReqAttr(this XmlElement e, string name)
        {
            // Missing and empty differ: a present but empty attribute returns "" and does not
            // throw.
            if (!e.HasAttribute(name))
                throw new XmlReadException(e, $"Missing required attribute '{name}'.");
            return e.GetAttribute(name);
        }

        /// <summary>
        /// Gets a required child element (first match) or throws <see cref="XmlReadException"/>.
        /// </summary>
        public static XmlElement ReqChild(this XmlElement e, string name)
        {
            // The indexer returns the first direct child with this name, or null.
            var c = e[name];
            if (c is null) throw new XmlReadException(e, $"Missing required child element <{name}>.");
            return c;
        }

        /// <summary>
        /// Enumerates child elements (by tag name) under <paramref name="e"/>.
        /// </summary>
        public static IEnumerable<XmlElement> Children(this XmlElement e, string name) =>
            e.GetElementsByTagName(name).OfType<XmlElement>();
    }

    /// <summary>Consistent exception type for XML read errors with element context.</summary>
    public sealed class XmlReadException : Exception
    {
        /// <summary>
        /// Appends the element name, for example "Failed to read StickSpec (at &lt;stick&gt;)".
        /// </summary>
        public XmlReadException(XmlElement e, string message, Exception? inner = null)
            : base($"{message} (at <{e.Name}>)", inner) { }
    }
}
