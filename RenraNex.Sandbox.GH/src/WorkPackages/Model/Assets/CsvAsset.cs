/*
 * Work asset holding a CSV that can be duplicated and exported under the asset's own name.
 */
using RenraNex.Sandbox.GH.WorkPackages.Model;
using STUDIO.Core.Export;

namespace RenraNex.Sandbox.GH.WorkPackages.Model.Assets
{
    public class CsvAsset : ObjectBase, IWorkAsset
    {
        private CSV _csv;

        public CsvAsset(CSV csv) : base(csv.Name)
        {
            _csv = csv;
        }

        public IWorkAsset Duplicate()
        {
            return new CsvAsset(_csv.Duplicate())
            {
                Id = Id,
                Color = Color,
                Attributes = Attributes.Duplicate(),
            };
        }

        public void Export(string path)
        {
            // The asset's current name is copied onto the CSV first, so the CSV carries that name,
            // not the one it had when the asset was built, when Export runs.
            _csv.Name = Name;
            _csv.Export(path);
        }
    }
}
