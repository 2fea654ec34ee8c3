// The property types offered for building property paths, looked up by input type.
using STUDIO.Core.DataStructures.PropertyPaths.Abstractions;

namespace STUDIO.Core.DataStructures.PropertyPaths.Properties
{
    public class PropertyRegistration
    {
        public Type PropertyType { get; }
        public string Name { get; }
        public Type InputType { get; }
        public Type OutputType { get; }

        public PropertyRegistration(Type propertyType)
        {
            PropertyType = propertyType;
            // Builds one throwaway instance to read Name and the input and output types. The type
            // needs a parameterless constructor and must implement IProperty, otherwise Activator
            // or the cast throws.
            var sample = (IProperty)CreateInstance();
            Name = sample.Name;
            InputType = sample.InputType;
            OutputType = sample.OutputType;
        }

        /// <summary>A new instance of the property type (parameterless constructor).</summary>
        public object CreateInstance() => Activator.CreateInstance(PropertyType);
    }

    public interface IPropertyRegistry
    {
        PropertyRegistration FindByPropertyType(Type propertyType);
        /// <summary>Registrations whose input accepts values of the input type.</summary>
        IEnumerable<PropertyRegistration> GetForInput(Type inputType);
    }

    public class PropertyRegistry : IPropertyRegistry
    {
        private readonly List<PropertyRegistration> _registrations = new List<PropertyRegistration>();

        public IReadOnlyList<PropertyRegistration> Registrations => _registrations;

        public void Register<TProperty>() where TProperty : IProperty, new()
        {
            // Registering the same property type twice is a no-op; the first registration is kept.
            if (FindByPropertyType(typeof(TProperty)) == null) _registrations.Add(new PropertyRegistration(typeof(TProperty)));
        }

        /// <summary>
        /// Linear search with exact type equality, so a subclass of a registered property type is
        /// not found.
        /// </summary>
        public PropertyRegistration FindByPropertyType(Type propertyType) => _registrations.FirstOrDefault(r => r.PropertyType == propertyType);

        /// <summary>
        /// The match uses IsAssignableFrom, so a registration whose InputType is a base class or
        /// interface is offered for every type deriving from or implementing it. A null input type
        /// gives an empty sequence.
        /// </summary>
        public IEnumerable<PropertyRegistration> GetForInput(Type inputType) =>
            inputType == null ? Enumerable.Empty<PropertyRegistration>() : _registrations.Where(r => r.InputType.IsAssignableFrom(inputType));
    }
}
