// An XML document exported as Name(.xml).
using System.Xml;

namespace STUDIO.Core.Export
{
    public class XML : ExportableData
    {
        public XmlDocument Document { get; set; }

        public XML(XmlDocument document) : base("XML", ".xml") { Document = document; }

        protected override void Write(string path) => Document.Save(path);

        public override string GetExportDataString()
        {
            using var sw = new StringWriter();
            using (var xw = XmlWriter.Create(sw, new XmlWriterSettings { Indent = true })) Document.Save(xw);
            return sw.ToString();
        }
    }
}
