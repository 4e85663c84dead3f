/*
 * Provides the shared base for plugin property objects that MEF exports to the properties manager.
 * Update(object) copies public fields and writable public properties by reflection from another
 * instance of the exact same runtime type, holding _updateLock. It then calls Update(), which
 * marks the instance initialized and raises Updated. Handlers subscribed after that first Update
 * are invoked at once, so late subscribers still receive a notification. PropertyChanged is raised
 * under the same _updateLock, and Clone produces an XML-based deep copy.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Controls;
using GisCore.Extensions;
using GisCore.Extensions.ObjectExtensions;
using GisCore.Extensions.System;
using NLog;

namespace GisCore.PluginProperties
{
    /// <summary>
    /// Base class for plugin properties which are exported to the properties manager.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [InheritedExport]
    public abstract class APluginProperties<T> : IPluginProperties, INotifyPropertyChanged, ICloneable where T : class, IPluginProperties
    {
        #region Members

        /// <summary>
        /// Set by the first Update() call; once true, every new Updated subscriber is invoked
        /// immediately when it is added.
        /// </summary>
        private bool _isInitialized;

        private EventHandler _updatedEvent;

        /// <summary>
        /// Guards the reflective copy in Update(object) and the raising of PropertyChanged; Monitor
        /// locks are reentrant, so a setter that calls OnPropertyChanged during the copy does not
        /// block on the same thread.
        /// </summary>
        private volatile object _updateLock = new object();

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        #endregion Members

        #region Constructors

        protected APluginProperties()
        {
        }

        #endregion Constructors

        #region Abstract members

        public abstract IPluginInfo GetPluginInfo();

        public abstract UserControl GetControl();

        #endregion Abstract members

        #region Update

        /// <summary>
        /// Raised when the properties were updated. A handler added after the first update is invoked immediately.
        /// </summary>
        public event EventHandler Updated
        {
            add
            {
                _updatedEvent += value;

                // Only the newly added handler (value) is invoked here, not the whole chain, and
                // it receives null event args.
                if (_isInitialized)
                {
                    lock (_updatedEvent)
                    {
                        value(this, null);
                    }
                }
            }
            remove
            {
                _updatedEvent -= value;
            }
        }

        public void Update()
        {
            // The flag is set before OnUpdate, so a handler that subscribes from inside an Updated
            // callback is also invoked at once; it is not called a second time because OnUpdate
            // works on an earlier snapshot.
            _isInitialized = true;
            OnUpdate();
        }

        public void Update(object obj)
        {
            obj.ThrowIfNull(() => obj);

            Type sourceType = obj.GetType();

            // Exact runtime type equality is required, not assignability, so every field and
            // property looked up by name below exists on the source.
            if (!GetType().Equals(sourceType))
            {
                throw new InvalidCastException("Target and source objects are not the same type.");
            }

            lock (_updateLock)
            {
                // GetFields() without flags returns public fields, both instance and static;
                // literal constants cannot be set, so they are skipped.
                foreach (FieldInfo field in GetType().GetFields())
                {
                    if (!field.IsLiteral)
                    {
                        field.SetValue(this, sourceType.GetField(field.Name).GetValue(obj));
                    }
                }

                foreach (PropertyInfo property in GetType().GetProperties())
                {
                    if (sourceType.GetProperty(property.Name).CanWrite)
                    {
                        // A failing setter is logged and the loop continues, so one bad property
                        // does not stop the rest from being copied.
                        try
                        {
                            property.SetValue(this, sourceType.GetProperty(property.Name).GetValue(obj, null), null);
                        }
                        catch (Exception ex)
                        {
                            // Building the log message reads the source value again, which can
                            // throw a second time, so that read has its own catch.
                            try
                            {
                                logger.ErrorException(string.Format("New property value was not apply:\n\tMessage={0};\n\tObject={1};\n\tProperty={2};\n\tValue={3}", ex.Message, GetType().AssemblyQualifiedName, property.Name, sourceType.GetProperty(property.Name).GetValue(obj, null)), ex);
                            }
                            catch (Exception inner)
                            {
                                logger.ErrorException(inner.Message, inner);
                            }
                        }
                    }
                }
            }

            // Updated is raised after the lock is released, so handlers run outside _updateLock.
            Update();
        }

        protected void OnUpdate()
        {
            // The delegate is copied to a local first, so a concurrent unsubscribe between the
            // null check and the call cannot leave it null.
            EventHandler handler = _updatedEvent;

            if (handler != null)
            {
                handler(this, null);
            }
        }

        #endregion Update

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(Expression<Func<object>> expression)
        {
            OnPropertyChanged(Property.GetPropertyName(expression));
        }

        protected void OnPropertyChanged(string propertyName)
        {
            lock (_updateLock)
            {
                PropertyChangedEventHandler handler = PropertyChanged;

                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        #endregion INotifyPropertyChanged members

        #region ICloneable members

        public object Clone()
        {
            return SerializationExtensions.XmlDeepClone<object>(this);
        }

        #endregion ICloneable members
    }
}
