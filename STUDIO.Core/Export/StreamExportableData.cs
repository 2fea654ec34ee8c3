// Binary content held in a stream, exported as fileName + extension.
namespace STUDIO.Core.Export
{
    public class StreamExportableData : ExportableData
    {
        public MemoryStream Stream { get; set; }

        public StreamExportableData(string fileName, string extension, MemoryStream stream) : base(fileName, extension) { Stream = stream; }

        protected override void Write(string path) => File.WriteAllBytes(path, Stream.ToArray());

        /// <summary>The content as Base64 text.</summary>
        public override string GetExportDataString() => Convert.ToBase64String(Stream.ToArray());
    }
}
