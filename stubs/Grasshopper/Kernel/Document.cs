// Stand-in for Grasshopper (Grasshopper is not available here): the document that holds objects and solves them.
namespace Grasshopper.Kernel
{
    public class GH_Document
    {
        private readonly List<IGH_DocumentObject> _objects = new List<IGH_DocumentObject>();
        private bool _solving;

        public string FilePath { get; set; }

        public bool AddObject(IGH_DocumentObject docObject, bool update)
        {
            if (docObject == null || _objects.Contains(docObject)) return false;
            if (docObject.Attributes == null) docObject.CreateAttributes();
            if (docObject is GH_DocumentObject owned) owned.Document = this;
            _objects.Add(docObject);
            if (update) NewSolution(false);
            return true;
        }

        /// <summary>Solves every object that is not solved yet, in document order (each solves its sources first).</summary>
        public void NewSolution(bool expireAllObjects)
        {
            if (_solving) return;
            _solving = true;
            try
            {
                var active = _objects.OfType<IGH_ActiveObject>().ToList();
                if (expireAllObjects)
                    foreach (var obj in active) obj.ExpireSolution(false);
                foreach (var obj in active)
                    if (obj.Phase != GH_SolutionPhase.Computed) obj.ComputeData();
            }
            finally { _solving = false; }
        }
    }
}
