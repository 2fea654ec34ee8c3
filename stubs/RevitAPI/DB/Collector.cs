// Stand-in for the Revit API (Revit is not available here): collects the document's elements through filters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter
    {
        public abstract bool PassesFilter(Element element);
    }

    /// <summary>Passes elements whose class is exactly the given type.</summary>
    public class ElementClassFilter : ElementFilter
    {
        private readonly Type _type;
        public ElementClassFilter(Type type) { _type = type; }
        public override bool PassesFilter(Element element) => element.GetType() == _type;
        public override string ToString() => "ElementClassFilter(" + _type.Name + ")";
    }

    /// <summary>Elements of one document, in id order, that pass every filter applied; at least one filter is required.</summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document _doc;
        private readonly List<ElementFilter> _filters = new List<ElementFilter>();

        public FilteredElementCollector(Document document) { _doc = document ?? throw new ArgumentNullException(nameof(document)); }

        public FilteredElementCollector OfClass(Type type) => WherePasses(new ElementClassFilter(type));

        public FilteredElementCollector WherePasses(ElementFilter filter) { _filters.Add(filter); return this; }

        public IList<Element> ToElements() => this.ToList();

        public IEnumerator<Element> GetEnumerator()
        {
            if (_filters.Count == 0) throw new InvalidOperationException("The collector does not have a filter applied.");
            return _doc.Elements.Where(e => _filters.All(f => f.PassesFilter(e))).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
