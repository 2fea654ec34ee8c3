// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
// Archives are tagged binary streams; the stand-in document file is made of them (see RhinoDoc).
using Rhino.Collections;
using Rhino.Geometry;

namespace Rhino.FileIO
{
    public class BinaryArchiveException : IOException { public BinaryArchiveException(string message) : base(message) { } }

    public class BinaryArchiveWriter
    {
        internal readonly MemoryStream Stream = new MemoryStream();
        readonly BinaryWriter _w;
        public BinaryArchiveWriter() { _w = new BinaryWriter(Stream, System.Text.Encoding.UTF8); }
        public bool WriteErrorOccured { get; set; }
        internal byte[] ToArray() { _w.Flush(); return Stream.ToArray(); }

        /// <summary>
        /// The version is written as a 'V' tag byte and two 32-bit integers, a layout of this
        /// stub's own; RhinoCommon writes a 3dm version chunk, so bytes from these archives do not
        /// match a real archive.
        /// </summary>
        public void Write3dmChunkVersion(int major, int minor) { _w.Write((byte)'V'); _w.Write(major); _w.Write(minor); }
        public void WriteDictionary(ArchivableDictionary dictionary) { _w.Write((byte)'D'); WriteDict(dictionary); }

        void WriteDict(ArchivableDictionary d)
        {
            _w.Write(d.Version); _w.Write(d.Name ?? ""); _w.Write(d.Count);
            foreach (var kv in d)
            {
                _w.Write(kv.Key);
                WriteValue(kv.Value);
            }
        }
        void WriteValue(object v)
        {
            switch (v)
            {
                case null: _w.Write((byte)0); break;
                case string s: _w.Write((byte)1); _w.Write(s); break;
                case int i: _w.Write((byte)2); _w.Write(i); break;
                case double x: _w.Write((byte)3); _w.Write(x); break;
                case bool b: _w.Write((byte)4); _w.Write(b); break;
                case Guid g: _w.Write((byte)5); _w.Write(g.ToByteArray()); break;
                case long l: _w.Write((byte)6); _w.Write(l); break;
                case float f: _w.Write((byte)7); _w.Write(f); break;
                case byte[] a: _w.Write((byte)8); _w.Write(a.Length); _w.Write(a); break;
                case Point3d p: _w.Write((byte)9); _w.Write(p.X); _w.Write(p.Y); _w.Write(p.Z); break;
                case Vector3d p: _w.Write((byte)10); _w.Write(p.X); _w.Write(p.Y); _w.Write(p.Z); break;
                case ArchivableDictionary d: _w.Write((byte)11); WriteDict(d); break;
                case string[] a: _w.Write((byte)12); _w.Write(a.Length); foreach (var x in a) _w.Write(x ?? ""); break;
                case int[] a: _w.Write((byte)13); _w.Write(a.Length); foreach (var x in a) _w.Write(x); break;
                case double[] a: _w.Write((byte)14); _w.Write(a.Length); foreach (var x in a) _w.Write(x); break;
                case Guid[] a: _w.Write((byte)15); _w.Write(a.Length); foreach (var x in a) _w.Write(x.ToByteArray()); break;
                case Mesh m:
                    _w.Write((byte)16); _w.Write(m.V.Count); foreach (var p in m.V) { _w.Write(p.X); _w.Write(p.Y); _w.Write(p.Z); }
                    _w.Write(m.F.Count); foreach (var f in m.F) { _w.Write(f.A); _w.Write(f.B); _w.Write(f.C); _w.Write(f.D); }
                    break;
                // Any value type not listed above marks the writer as failed and throws, so one
                // unsupported dictionary entry aborts the whole write.
                default: WriteErrorOccured = true; throw new BinaryArchiveException($"Cannot write a value of type {v.GetType()}");
            }
        }
    }

    public class BinaryArchiveReader
    {
        readonly MemoryStream _stream;
        readonly BinaryReader _r;
        internal BinaryArchiveReader(byte[] data) { _stream = new MemoryStream(data ?? Array.Empty<byte>()); _r = new BinaryReader(_stream, System.Text.Encoding.UTF8); }
        public bool ReadErrorOccured { get; set; }
        public ulong CurrentPosition => (ulong)_stream.Position;
        /// <summary>
        /// This always reports success; RhinoCommon's SeekFromStart returns false when the seek
        /// fails, but here a bad position either is accepted or throws.
        /// </summary>
        public bool SeekFromStart(ulong bytes) { _stream.Position = (long)bytes; return true; }
        public bool SeekFromStart(int bytes) => SeekFromStart((ulong)bytes);

        T Read<T>(char tag, Func<T> read)
        {
            try
            {
                var t = _r.ReadByte();
                if (t != tag) throw new BinaryArchiveException($"Expected '{tag}' in archive, found '{(char)t}'");
                return read();
            }
            catch (Exception e)
            {
                ReadErrorOccured = true;
                throw e is BinaryArchiveException ? e : new BinaryArchiveException(e.Message);
            }
        }
        public void Read3dmChunkVersion(out int major, out int minor)
        {
            var v = Read('V', () => (_r.ReadInt32(), _r.ReadInt32()));
            major = v.Item1; minor = v.Item2;
        }
        public string ReadString() => Read('s', () => _r.ReadString());
        public ArchivableDictionary ReadDictionary() => Read('D', ReadDict);

        ArchivableDictionary ReadDict()
        {
            var d = new ArchivableDictionary(_r.ReadInt32(), _r.ReadString());
            var n = _r.ReadInt32();
            for (int i = 0; i < n; i++) { var k = _r.ReadString(); d[k] = ReadValue(); }
            return d;
        }
        object ReadValue()
        {
            var t = _r.ReadByte();
            switch (t)
            {
                case 0: return null;
                case 1: return _r.ReadString();
                case 2: return _r.ReadInt32();
                case 3: return _r.ReadDouble();
                case 4: return _r.ReadBoolean();
                case 5: return new Guid(_r.ReadBytes(16));
                case 6: return _r.ReadInt64();
                case 7: return _r.ReadSingle();
                case 8: return _r.ReadBytes(_r.ReadInt32());
                case 9: return new Point3d(_r.ReadDouble(), _r.ReadDouble(), _r.ReadDouble());
                case 10: return new Vector3d(_r.ReadDouble(), _r.ReadDouble(), _r.ReadDouble());
                case 11: return ReadDict();
                case 12: return Enumerable.Range(0, _r.ReadInt32()).Select(_ => _r.ReadString()).ToArray();
                case 13: return Enumerable.Range(0, _r.ReadInt32()).Select(_ => _r.ReadInt32()).ToArray();
                case 14: return Enumerable.Range(0, _r.ReadInt32()).Select(_ => _r.ReadDouble()).ToArray();
                case 15: return Enumerable.Range(0, _r.ReadInt32()).Select(_ => new Guid(_r.ReadBytes(16))).ToArray();
                case 16:
                    var m = new Mesh();
                    m.Vertices.AddVertices(Enumerable.Range(0, _r.ReadInt32()).Select(_ => new Point3d(_r.ReadSingle(), _r.ReadSingle(), _r.ReadSingle())).ToList());
                    int nf = _r.ReadInt32();
                    for (int i = 0; i < nf; i++) m.Faces.AddFace(new MeshFace(_r.ReadInt32(), _r.ReadInt32(), _r.ReadInt32(), _r.ReadInt32()));
                    m.RebuildNormals();
                    return m;
                default: throw new BinaryArchiveException($"Unknown value tag {t}");
            }
        }
    }

    public class FileWriteOptions
    {
        public bool WriteSelectedObjectsOnly { get; set; }
        public bool UpdateDocumentPath { get; set; } = true;
    }

    public class FileReadOptions
    {
        public bool OpenMode { get; set; } = true;
        public bool ImportMode { get; set; }
    }
}
