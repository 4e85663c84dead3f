/*
 * Imports every IPluginProperties part and persists all of them together as a single XML document.
 * Once imports are satisfied, it picks a configuration helper and loads: either an imported helper
 * or a default that stores data in the per-user application configuration. Serialize wraps each
 * plugin's XML together with its assembly-qualified type name in a list of Property records.
 * Deserialize matches those records back to the imported plugins by type and calls either
 * Update(obj) or plain Update(), so each plugin gets one Update per load. The Save and Load
 * overloads target the helper, any reader or writer, or a file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GisCore.Extensions;
using GisCore.Extensions.ObjectExtensions;
using GisCore.Extensions.StreamExtensions;
using GisCore.Extensions.System;
using GisCore.Utils;
using NLog;

namespace GisCore.PluginProperties
{
    /// <summary>
    /// Exported as a single shared instance; _properties and _configurationSectionHelper are filled
    /// by MEF before OnImportsSatisfied runs.
    /// </summary>
    [Export(typeof(IPluginPropertiesManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PluginPropertiesManager : IPartImportsSatisfiedNotification, IPluginPropertiesManager
    {
        #region Properties

        /// <include file='Doc/IPluginPropertiesManager.xml' path='IPluginPropertiesManager/PluginProperties/*'/>
        public virtual IPluginProperties[] PluginProperties
        {
            // Returns a snapshot array, so callers cannot modify the imported list through it.
            get { return _properties.ToArray(); }
        }

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        #endregion Properties

        #region Members

        /// <summary>
        /// List of properties managed by this manager.
        /// </summary>
        [ImportMany(AllowRecomposition = true)]
        private List<IPluginProperties> _properties = null;

        /// <summary>
        /// AllowDefault leaves this null when no part exports a helper; OnImportsSatisfied then
        /// substitutes the default configuration-file helper.
        /// </summary>
        [Import(AllowDefault = true)]
        private IPluginPropertiesConfigurationSectionHelper _configurationSectionHelper = null;

        #endregion Members

        #region Constructors

        public PluginPropertiesManager()
        {
        }

        #endregion Constructors

        #region IImportSatisfiedNotification members

        /// <include file='Doc/IPluginPropertiesManager.xml' path='IPluginPropertiesManager/OnImportsSatisfied/*'/>
        public void OnImportsSatisfied()
        {
            // Exceptions are logged rather than rethrown, so a failed load does not abort
            // composition; plugins that Load did not reach receive no Update call.
            try
            {
                if (_configurationSectionHelper == null)
                {
                    logger.Info("There is no MEF import to handle properties persitence => default implementation will be used.");

                    _configurationSectionHelper = new DefaultPluginPropertiesConfigurationSectionHelper();
                }

                Load();
            }
            catch (Exception ex)
            {
                logger.ErrorException(null, ex);
            }
        }

        #endregion IImportSatisfiedNotification members

        /// <summary>
        /// Resolves the name only against assemblies already loaded in the current AppDomain,
        /// matched by full assembly name including version. Because throwOnError is false, an
        /// unknown name is logged and yields null instead of throwing.
        /// </summary>
        public static Type GetType(string typeName)
        {
            Func<AssemblyName, Assembly> assemblyResolver = name => AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.FullName == name.FullName);
            Type type = Type.GetType(typeName, assemblyResolver, null, false);

            if (type != null)
            {
                return type;
            }
            else
            {
                logger.Warn(string.Format("Could not load the Type '{0}'", typeName));
                return null;
            }
        }

        /// <summary>
        /// Uses the helper chosen in OnImportsSatisfied; before that runs, the field is still null.
        /// </summary>
        public virtual void Save()
        {
            Save(_configurationSectionHelper);
        }

        public virtual void Save(IConfigurationSectionWriter writer)
        {
            writer.ThrowIfNull( () => writer);

            writer.Write(Serialize());
        }

        public virtual void Save(string fileName)
        {
            Serialize().WriteToFile(fileName);
        }

        public virtual void Load()
        {
            Load(_configurationSectionHelper);
        }

        public virtual void Load(IConfigurationSectionReader reader)
        {
            reader.ThrowIfNull(() => reader);

            Deserialize(reader.Read());
        }

        /// <summary>
        /// A missing file is ignored: Deserialize is not called, so no plugin receives Update.
        /// </summary>
        public virtual void Load(string fileName)
        {
            fileName.ThrowIfNull(() => fileName);

            if (File.Exists(fileName))
            {
                var fs = new FileStream(fileName, FileMode.Open);

                using (fs)
                {
                    // The bytes are decoded with Encoding.Default, the system's ANSI code page,
                    // rather than from any encoding declared inside the XML.
                    var data = Encoding.Default.GetString(fs.ReadFully());
                    Deserialize(data);
                }
            }
        }

        /// <summary>
        /// Each record holds the plugin's assembly-qualified type name, which GetType resolves at
        /// load time, plus that plugin's own XML; the whole list is then serialized, so each
        /// plugin's XML is nested as escaped text. For example, two plugins produce a two-element
        /// list.
        /// </summary>
        protected string Serialize()
        {
            var list = new List<Property>();

            foreach (var property in _properties)
            {
                list.Add(new Property { TypeName = property.GetType().AssemblyQualifiedName, Data = property.SeralizeObjectToXML() });
            }

            return list.SeralizeObjectToXML();
        }

        protected void Deserialize(string data)
        {
            List<Property> deserialized = null;

            // Null or empty input means no persisted configuration yet; it falls through to the
            // default path below.
            if (string.IsNullOrEmpty(data))
            {
                logger.Info("Serialized data are empty (probably there is no persisted configuration)");
            }
            else
            {
                deserialized = ObjectUtils.DeserializeXML<List<Property>>(data);

                if (deserialized == null)
                {
                    logger.Warn("Configuration deserialization returns NULL");
                }
            }

            if (deserialized == null)
            {
                // Even with nothing restored, each plugin gets Update(), so its initialized flag
                // is set and its Updated subscribers are notified.
                foreach (var property in _properties)
                {
                    property.Update();
                }
            }
            else
            {
                // Moves the plugin whose type name matches the general-properties name
                // (case-insensitively) to the front, so it is updated before all others. This
                // reorders _properties itself, which also changes later Serialize and
                // PluginProperties order; for example, [A, G, B] becomes [G, A, B].
                var generalPropertiesIndex = _properties.FindIndex(p => String.Equals(p.GetType().ToString(), "WELNEVEL.NAVIS.Commons.GeneralProperties", StringComparison.OrdinalIgnoreCase));

                if (generalPropertiesIndex >= 0)
                {
                    var generalProperties = _properties[generalPropertiesIndex];
                    _properties.RemoveAt(generalPropertiesIndex);
                    _properties.Insert(0, generalProperties);
                }

                foreach (var property in _properties)
                {
                    bool updated = false;

                    // Each record's type is resolved again for every plugin. The first record
                    // whose type matches wins, and break stops the search even when its data
                    // deserialized to null.
                    foreach (var persisted in deserialized)
                    {
                        // A name that cannot be resolved gives null, which never equals a plugin's
                        // type, so that record is skipped.
                        Type type = GetType(persisted.TypeName);

                        if (property.GetType().Equals(type))
                        {
                            // Data that gives null leaves the plugin to the default Update() below.
                            var deserializedProperties = ObjectUtils.DeserializeXML(type, persisted.Data) as IPluginProperties;
                            if (deserializedProperties != null)
                            {
                                property.Update(deserializedProperties);
                                updated = true;
                            }
                            break;
                        }
                    }

                    // A plugin with no matching or usable record keeps its current values and only
                    // gets a plain Update().
                    if (!updated)
                    {
                        property.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Must be public with public read/write properties because XmlSerializer serializes
        /// List&lt;Property&gt; and only handles public types and members.
        /// </summary>
        public class Property
        {
            #region Properties

            private string _typeName;
            private string _data;

            public string TypeName
            {
                get { return _typeName; }
                set { _typeName = value; }
            }

            public string Data
            {
                get { return _data; }
                set { _data = value; }
            }

            #endregion Properties
        }

        /// <summary>
        /// Default implementation is loading and saving configuration into App.config file 
        /// under DefaultPluginPropertiesConfigurationSection section.
        /// </summary>
        private class DefaultPluginPropertiesConfigurationSectionHelper : IPluginPropertiesConfigurationSectionHelper
        {
            private const string SECTION_NAME = "DefaultPluginPropertiesConfigurationSection";

            /// <summary>
            /// A missing or incompatible section is replaced in memory by a new one whose Options
            /// defaults to "", which Deserialize treats as no persisted data. That replacement is
            /// saved to disk only by Write.
            /// </summary>
            public string Read()
            {
                var config = GetConfig();

                var section = config.Sections[SECTION_NAME] as PluginPropertiesManagerSection;

                if (section == null)
                {
                    if (config.Sections[SECTION_NAME] == null)
                    {
                        logger.Warn("Configuration was not found: DefaultPluginPropertiesConfigurationSection");
                    }
                    else
                    {
                        logger.Warn("Configuration is not compatible: DefaultPluginPropertiesConfigurationSection");
                        // Removing the incompatible section is required before Add, which would
                        // otherwise collide with the existing key.
                        config.Sections.Remove(SECTION_NAME);
                    }

                    section = new PluginPropertiesManagerSection();
                    // MachineToLocalUser lets the section be defined in the per-user file that
                    // GetConfig opens; without it the section could not be saved at user level.
                    section.SectionInformation.AllowExeDefinition = System.Configuration.ConfigurationAllowExeDefinition.MachineToLocalUser;
                    config.Sections.Add(SECTION_NAME, section);
                    logger.Info("Default configuration has been added: DefaultPluginPropertiesConfigurationSection");
                }

                return section.Options;
            }

            public void Write(string data)
            {
                var config = GetConfig();

                // Removing and then re-adding replaces any existing section wholesale, including
                // one of an incompatible type, instead of editing it in place.
                if (config.Sections[SECTION_NAME] != null)
                {
                    config.Sections.Remove(SECTION_NAME);
                }
                var section = new PluginPropertiesManagerSection { Options = data };
                section.SectionInformation.AllowExeDefinition = System.Configuration.ConfigurationAllowExeDefinition.MachineToLocalUser;
                config.Sections.Add(SECTION_NAME, section);

                config.Save();
            }

            protected System.Configuration.Configuration GetConfig()
            {
                // PerUserRoamingAndLocal opens the local user configuration layered over the
                // roaming and machine levels; Save writes to the local user file.
                return System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal);
            }

            private class PluginPropertiesManagerSection : System.Configuration.ConfigurationSection
            {
                /// <summary>
                /// DefaultValue "" makes a section without an options attribute read as an empty
                /// string rather than null.
                /// </summary>
                [System.Configuration.ConfigurationPropertyAttribute("options", DefaultValue = "", IsRequired = false)]
                public string Options
                {
                    get
                    {
                        return (string)this["options"];
                    }
                    set
                    {
                        this["options"] = value;
                    }
                }
            }
        }
    }
}
