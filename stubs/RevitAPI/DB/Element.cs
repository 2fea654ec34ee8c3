// Stand-in for the Revit API (Revit is not available here): elements with named parameters, kept in a Document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Element
    {
        internal string NameValue = "";
        private Location _location;
        internal readonly List<Parameter> ParameterList = new List<Parameter>();

        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;
        /// <summary>
        /// This is a bare Guid string; Revit's UniqueId is longer and ends with the element id in
        /// hexadecimal.
        /// </summary>
        public string UniqueId { get; } = Guid.NewGuid().ToString();
        /// <summary>The owning document; null once the element's creation has been rolled back.</summary>
        public Document Document { get; internal set; }
        public ElementId LevelId { get; internal set; } = ElementId.InvalidElementId;
        internal ElementId TypeId = ElementId.InvalidElementId;
        public ElementId GetTypeId() => TypeId;

        public virtual string Name
        {
            get => NameValue;
            // Revit throws when a name is invalid or, for elements such as levels and types,
            // already in use; this setter takes any string, duplicates included, and needs an open
            // transaction only when the element has a document.
            set { string old = NameValue; Document?.Modify(() => NameValue = old); NameValue = value; }
        }

        public Location Location
        {
            get => _location;
            internal set { _location = value; if (value != null) value.Owner = this; }
        }

        /// <summary>First parameter whose definition has this name, or null.</summary>
        public Parameter LookupParameter(string name) => ParameterList.FirstOrDefault(p => p.Definition.Name == name);

        public Parameter get_Parameter(BuiltInParameter parameterId) => ParameterList.FirstOrDefault(p => p.BuiltIn == parameterId);

        internal Parameter AddParameter(string name, StorageType storage, BuiltInParameter builtIn = BuiltInParameter.INVALID, bool readOnly = false)
        {
            var p = new Parameter(this, new Definition(name), storage, builtIn, readOnly);
            ParameterList.Add(p);
            return p;
        }

        public override string ToString() => $"{GetType().Name} {Id} {Name}".TrimEnd();
    }

    public class ElementType : Element
    {
        /// <summary>A copy of this type with a new name, added to the same document; needs an open transaction.</summary>
        public virtual ElementType Duplicate(string name)
        {
            // Revit's Duplicate throws when the name is already in use; this stub copies the type
            // under any name, duplicates included.
            var copy = (ElementType)Activator.CreateInstance(GetType(), true);
            copy.NameValue = name;
            foreach (var p in ParameterList) copy.ParameterList.Add(p.CopyTo(copy));
            CopyTo(copy);
            Document.AddElement(copy);
            return copy;
        }

        /// <summary>Copies the type's own data (beyond name and parameters) onto a duplicate.</summary>
        internal virtual void CopyTo(ElementType copy) { }
    }

    public class Level : Element
    {
        public double Elevation { get; internal set; }

        public static Level Create(Document document, double elevation)
        {
            var level = new Level { Elevation = elevation };
            document.AddElement(level);
            level.Name = "Level " + level.Id;
            return level;
        }
    }

    public class Definition
    {
        internal Definition(string name) { Name = name; }
        public string Name { get; }
    }

    public enum StorageType { None, Integer, Double, String, ElementId }

    public enum BuiltInParameter
    {
        INVALID = -1,
        Y_JUSTIFICATION = -1001,
        Y_OFFSET_VALUE = -1002,
        Z_JUSTIFICATION = -1003,
        Z_OFFSET_VALUE = -1004,
        WALL_USER_HEIGHT_PARAM = -1010,
        WALL_BASE_OFFSET = -1011,
        FLOOR_HEIGHTABOVELEVEL_PARAM = -1020,
        CEILING_HEIGHTABOVELEVEL_PARAM = -1021,
    }

    /// <summary>A value on an element; writing it needs an open transaction and is undone with it.</summary>
    public class Parameter
    {
        private object _value;

        internal Parameter(Element element, Definition definition, StorageType storage, BuiltInParameter builtIn, bool readOnly)
        {
            Element = element; Definition = definition; StorageType = storage; BuiltIn = builtIn; IsReadOnly = readOnly;
        }

        public Element Element { get; }
        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public bool IsReadOnly { get; }
        internal BuiltInParameter BuiltIn { get; }

        public string AsString() => StorageType == StorageType.String ? (string)_value : null;
        public double AsDouble() => StorageType == StorageType.Double && _value != null ? (double)_value : 0;
        public int AsInteger() => StorageType == StorageType.Integer && _value != null ? (int)_value : 0;

        public bool Set(string value) => StorageType == StorageType.String && Write(value);
        public bool Set(double value) => StorageType == StorageType.Double && Write(value);
        /// <summary>An integer also sets a Double parameter (converted).</summary>
        public bool Set(int value) =>
            StorageType == StorageType.Integer ? Write(value) : StorageType == StorageType.Double && Write((double)value);
        public bool Set(ElementId value) => StorageType == StorageType.ElementId && Write(value);

        private bool Write(object value)
        {
            if (IsReadOnly) throw new InvalidOperationException($"The parameter '{Definition.Name}' is read-only.");
            object old = _value;
            Element.Document?.Modify(() => _value = old);
            _value = value;
            return true;
        }

        /// <summary>Sets the value without a transaction, for elements being built.</summary>
        internal Parameter Init(object value) { _value = value; return this; }

        internal Parameter CopyTo(Element owner) =>
            new Parameter(owner, Definition, StorageType, BuiltIn, IsReadOnly).Init(_value);
    }

    public class ElementArray : IEnumerable<Element>
    {
        private readonly List<Element> _items = new List<Element>();

        public int Size => _items.Count;
        public void Append(Element element) => _items.Add(element);
        public IEnumerator<Element> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Location
    {
        public Element Owner { get; internal set; }
    }
}
