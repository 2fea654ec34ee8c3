/*
 * Work asset holding the raw bytes of a file, read once at construction and written back out under
 * the asset's name into a chosen folder.
 */
using RenraNex.Sandbox.GH.WorkPackages.Model;
using STUDIO.Core.Export;
using System.IO;

namespace RenraNex.Sandbox.GH.WorkPackages.Model.Assets
{
    //For when nothing works
    public class FileAsset : ObjectBase, IWorkAsset
    {
        private byte[] _fileContents;

        public FileAsset(string name, string filePath) : base(name)
        {
            _fileContents = File.ReadAllBytes(filePath);
        }

        private FileAsset(string name, byte[] fileContents) : base(name)
        {
            _fileContents = fileContents;
        }

        public IWorkAsset Duplicate()
        {
            // The copy references the same byte array as this asset rather than a copy of it.
            return new FileAsset(Name, _fileContents)
            {
                Id = Id,
                Color = Color,
                Attributes = Attributes.Duplicate(),
            };
        }

        public void Export(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // WriteAllBytes overwrites any existing file of the same name.
            File.WriteAllBytes(Path.Combine(path, Name), _fileContents);
        }
    }
}
