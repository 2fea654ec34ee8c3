/*
 * Editors for property paths. PropertyPathParam keeps a chain of PropertySegmentParam children.
 * Each segment offers None plus the registrations returned for its input type, and for the chosen
 * type it may hold an editor from IPropertyEditorRegistry. When a segment's type changes, the path
 * drops the later segments and, unless None was chosen, appends a placeholder whose input is the
 * chosen property's output type. The path's value collects the segment values up to the first
 * None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.UI.Recipes.Core.Params.Simple;
using RenraNex.UI.Recipes.Core.Params.Abstractions;
using RenraNex.UI.Recipes.Core.Params.Layout;
using STUDIO.Core.DataStructures.PropertyPaths;
using STUDIO.Core.DataStructures.PropertyPaths.Abstractions;
using STUDIO.Core.DataStructures.PropertyPaths.Properties;

namespace RenraNex.UI.Recipes.Core.Params.Properties
{

    // For attribute properties
    public class AttributePropertyParam : CompositeParamBase<IProperty>
    {
        private readonly TextParam _keyParam;

        /// <summary>
        /// The composite default is null, so Reset first sets the key to "Key" through
        /// ApplyCompositeValue; the child's own reset then restores defaultKey.
        /// </summary>
        public AttributePropertyParam(string name, string nick, string desc, string defaultKey = "Key")
            : base(name, nick, desc, default!, false)
        {
            _keyParam = new TextParam(name + " Key", nick + "Key", "Attribute key", defaultKey, false);
            ReplaceChildren(new[] { _keyParam });
        }

        protected override IProperty BuildValueFromChildren()
            => new AttributeProperty(_keyParam.Value);

        protected override void ApplyCompositeValue(IProperty value)
        {
            if (value is AttributeProperty attr)
            {
                // Writing the key fires the child's ValueChanged, which this param re-raises
                // before ApplyNewValue raises it again.
                _keyParam.Value = attr.Key;
            }
            else
            {
                _keyParam.Value = "Key";
            }
        }

        protected override void OnChildValueChanged(IParam child) { }
    }

    public class PropertyEditorRegistry : IPropertyEditorRegistry
    {
        public IParam<IProperty>? Create(Type propertyType)
        {
            // Only AttributeProperty gets an editor; for any other type the segment falls back to
            // the registration's CreateInstance.
            if (propertyType == null) return null;

            if (propertyType == typeof(AttributeProperty))
                return new AttributePropertyParam("", "", "", "Key");

            return null;
        }
    }

    // Param with two drop-downs. First dropdown: present all properties for a given input (user can choose to have "None"). Second dropdown: present property-specific options defined in PropertyEditorRegistry.cs (if/when a property type OR the "None" option is selected, as appropriate).
    public class PropertyPathParam<TRoot> : CompositeParamBase<IProperty>
    {
        private readonly IPropertyRegistry _registry;
        private readonly IPropertyEditorRegistry _editorRegistry;

        public PropertyPathParam(string name, string nick, string desc, IPropertyRegistry registry, IPropertyEditorRegistry editorRegistry)
            : base(name, nick, desc, default!, false)
        {
            _registry = registry;
            _editorRegistry = editorRegistry;

            ReplaceChildren(new[] { CreateSegmentParam(0, typeof(TRoot)) });
        }

        private PropertySegmentParam CreateSegmentParam(int index, Type inputType)
        {
            // Labels are one-based, so index 0 of a param named "Path" gives "Path [1]".
            var param = new PropertySegmentParam(
                $"{Name} [{index + 1}]",
                $"{NickName}{index + 1}",
                $"Property segment {index + 1}",
                _registry,
                _editorRegistry,
                inputType);

            // Each segment reports its type changes here, so the chain can be cut and extended.
            param.TypeChoiceChanged += OnSegmentShapeChanged;
            return param;
        }

        protected override IProperty BuildValueFromChildren()
        {
            // The walk stops at the first null, so segments A, B, None give a path of A and B, and
            // any segment after a null is ignored.
            var segments = new List<IProperty>();
            foreach (var param in Children.OfType<PropertySegmentParam>())
            {
                var boundSegment = param.Value;
                if (boundSegment == null) break; // Placeholder is "None", stop here
                segments.Add(boundSegment);
            }

            return new PropertyPath<TRoot, object>(segments);
        }

        protected override void ApplyCompositeValue(IProperty value)
        {
            var newChildren = new List<IParam>();

            // The path test must come first, because a PropertyPath is itself an IProperty and
            // would otherwise become one segment.
            if (value is PropertyPath<TRoot, object> propPath)
            {
                int index = 0;
                foreach (var segment in propPath.Segments)
                {
                    var param = CreateSegmentParam(index, segment.InputType);
                    // The new segment isn't a child yet, so its TypeChoiceChanged reaches
                    // OnSegmentShapeChanged, finds no index and returns, leaving the chain built
                    // here.
                    param.Value = segment;
                    newChildren.Add(param);
                    index++;
                }

                var placeholderLastSegment = propPath.Segments.LastOrDefault();
                // The placeholder's input is the last segment's output, or TRoot for an empty
                // path.
                var placeholder = CreateSegmentParam(index, placeholderLastSegment?.OutputType ?? typeof(TRoot));
                newChildren.Add(placeholder);
            }
            else if (value is IProperty segment)
            {
                var param = CreateSegmentParam(0, segment.InputType);
                param.Value = segment;
                newChildren.Add(param);

                var placeholder = CreateSegmentParam(1, segment.OutputType);
                newChildren.Add(placeholder);
            }
            else
            {
                newChildren.Add(CreateSegmentParam(0, typeof(TRoot)));
            }

            ReplaceChildren(newChildren);
        }

        protected override void OnChildValueChanged(IParam child) { }

        private void OnSegmentShapeChanged(object sender, EventArgs e)
        {
            if (sender is not PropertySegmentParam segment) return;

            var kids = Children.OfType<PropertySegmentParam>().ToList();
            int idx = kids.IndexOf(segment);
            if (idx < 0) return;

            // Example: with children S0 to S3, changing S1 to property P keeps S0 and S1 and adds
            // a placeholder at index 2 whose input is P's output type; choosing None for S1 leaves
            // only S0 and S1.
            var segments = new List<PropertySegmentParam>();
            segments.AddRange(kids.Take(idx + 1));
            // Value is null for None or when no instance can be built, and then no placeholder is
            // added.
            var v = segment.Value;
            if (v != null)
            {
                var placeholder = CreateSegmentParam(idx + 1, v.OutputType);
                segments.Add(placeholder);
            }
            ReplaceChildren(segments);
        }

        public override void Reset()
        {
            base.Reset();
            // base.Reset has already built one root segment through ApplyCompositeValue(null);
            // this replaces it with a fresh one.
            ReplaceChildren(new[] { CreateSegmentParam(0, typeof(TRoot)) });
        }
    }

    public class PropertySegmentParam : CompositeParamBase<IProperty>
    {
        private readonly IPropertyRegistry _registry;
        private readonly IPropertyEditorRegistry _editorRegistry;
        private readonly Type _inputType;

        // Always the first child
        private readonly ChoiceParam<Type> _typeChoice;

        // Optional second child when a concrete property type is selected
        private IParam<IProperty>? _editorParam;

        /// <summary>
        /// Raised after the children are rebuilt for a new type; PropertyPathParam uses it to
        /// reshape the chain.
        /// </summary>
        public event EventHandler? TypeChoiceChanged;

        public PropertySegmentParam(
            string name,
            string nick,
            string desc,
            IPropertyRegistry registry,
            IPropertyEditorRegistry editorRegistry,
            Type inputType)
            : base(name, nick, desc, default!, false)
        {
            _registry = registry;
            _editorRegistry = editorRegistry;
            _inputType = inputType;

            // The choice must exist before UpdateParams, because CreateEditorParam reads its
            // value, which starts as None (null).
            _typeChoice = CreateTypeChoiceParam();
            UpdateParams();
        }

        public override ILayoutNode BuildLayout()
        {
            return new StackNode(StackOrientation.Horizontal,
                Children.Select(c => new ParamNode(c)));
        }

        private void UpdateParams()
        {
            // A new editor instance is made on each call, so editor state from the previous type
            // is not kept.
            _editorParam = CreateEditorParam();

            // Rebuild children tree:
            var newChildren = new List<IParam>(1) { _typeChoice };
            if (_editorParam != null)
                newChildren.Add(_editorParam);

            ReplaceChildren(newChildren);
        }

        private ChoiceParam<Type> CreateTypeChoiceParam()
        {
            var options = _registry.GetForInput(_inputType)
                             .ToList()
                             .Select(r => new ChoiceOption<Type>(r.Name, r.PropertyType))
                             .ToList();

            // None is listed first with a null type, so the null default below passes
            // ChoiceParam's option check.
            options.Insert(0, new ChoiceOption<Type>("None", null!));

            return new ChoiceParam<Type>(
                Name + " Type", NickName + "Type",
                "Property type",
                options,
                null!,
                hidden: false);
        }

        private IParam<IProperty>? CreateEditorParam()
        {
            var propertyType = _typeChoice.Value;
            return _editorRegistry.Create(propertyType);
        }

        // --- composite value wiring ------------------------------------------

        protected override IProperty BuildValueFromChildren()
        {
            var propertyType = _typeChoice.Value;
            // None gives null, which PropertyPathParam treats as the end of the path.
            if (propertyType == null) return null!;

            // If an editor is present, return its composed value
            if (_editorParam != null)
                return _editorParam.Value;

            // Otherwise, build a default instance of the selected property type
            var registration = _registry.FindByPropertyType(propertyType);
            if (registration == null) return null;

            return (IProperty)registration.CreateInstance();
        }

        protected override void ApplyCompositeValue(IProperty value)
        {
            if (value == null)
            {
                // Setting null already fires OnTypeChanged, which rebuilds the children and raises
                // TypeChoiceChanged; the next lines then leave only the choice.
                _typeChoice.Value = null!;
                _editorParam = null;
                ReplaceChildren(new[] { _typeChoice }); // only the choice control remains
                return;
            }

            // Set the type
            _typeChoice.Value = value.GetType();

            // The type set above must be one of the options or ChoiceParam throws. Because the
            // change fires OnTypeChanged at once, _editorParam is already the new editor for that
            // type.
            if (_editorParam != null)
            {
                _editorParam.Value = value;
            }
        }

        protected override void OnChildValueChanged(IParam child)
        {
            // Only type changes reshape the segment; editor edits reach listeners only through the
            // base class's ValueChanged.
            if (ReferenceEquals(child, _typeChoice))
            {
                OnTypeChanged();
            }
        }

        private void OnTypeChanged()
        {
            UpdateParams();
            TypeChoiceChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
