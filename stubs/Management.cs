// Stand-in for WMI's System.Management. Mono's own ManagementClass throws NotImplementedException,
// and this machine has no WMI, so every class here has no instances.

using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
    /// <summary>
    /// A WMI class, whose instances are looked up by its path.
    /// </summary>
    public class ManagementClass
    {
        /// <summary>
        /// Initializes the class for the given WMI path.
        /// </summary>
        /// <param name="path">The WMI class path, such as "win32_processor".</param>
        public ManagementClass(string path)
        {
        }

        /// <summary>
        /// Gets the instances of the class; without WMI there are none.
        /// </summary>
        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection();
        }
    }

    /// <summary>
    /// The instances of a WMI class.
    /// </summary>
    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> _objects = new List<ManagementObject>();

        /// <summary>
        /// Enumerates the instances.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _objects.GetEnumerator();
        }
    }

    /// <summary>
    /// One WMI instance with its named properties.
    /// </summary>
    public class ManagementObject
    {
        private readonly PropertyDataCollection _properties = new PropertyDataCollection();

        /// <summary>
        /// Gets the instance's properties.
        /// </summary>
        public PropertyDataCollection Properties
        {
            get { return _properties; }
        }
    }

    /// <summary>
    /// The properties of a WMI instance, by name.
    /// </summary>
    public class PropertyDataCollection
    {
        private readonly Dictionary<string, PropertyData> _properties = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Gets the property of the given name; WMI names ignore case.
        /// </summary>
        public PropertyData this[string propertyName]
        {
            get { return _properties[propertyName]; }
        }
    }

    /// <summary>
    /// One named property value.
    /// </summary>
    public class PropertyData
    {
        /// <summary>
        /// Gets the property's value.
        /// </summary>
        public object Value { get; internal set; }
    }
}
