using System;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Globalization;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using NLog;
using Logger = NLog.Logger;
using LogManager = NLog.LogManager;

namespace GisCore.Utils
{
    /// <summary>
    /// This class holds helper methods to serialize, deserialize and clone objects
    /// </summary>
    public static class ObjectUtils
    {
        /// <summary>
        /// Represents the logger.
        /// </summary>
        private static Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns default(T) for null or empty input instead of throwing.
        /// </summary>
        public static T DeserializeXML<T>(String xmlData) where T : new()
        {
            if (String.IsNullOrEmpty(xmlData))
            {
                return default(T);
            }

            // set US culture to ensure gmls are written/read in the correct way
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // en-US culture is set while the serializer runs and restored in finally, so the
                // caller's thread culture never leaks or changes.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                TextReader textReader = new StringReader(xmlData);

                XmlSerializer serializer = new XmlSerializer(typeof(T));

                T result = (T)serializer.Deserialize(textReader);
                return result != null ? result : default(T);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = currentCulture;
            }
        }

        /// <summary>
        /// Deserializes XML document.
        /// </summary>
        /// <param name="type">Type managed by this serializer.</param>
        /// <param name="xmlData">XML data string.</param>
        /// <returns>Objet deserialized.</returns>
        public static object DeserializeXML(Type type, String xmlData)
        {
            // set US culture to ensure gmls are written/read in the correct way
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                TextReader textReader = new StringReader(xmlData);

                XmlSerializer serializer = new XmlSerializer(type);

                return serializer.Deserialize(textReader);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = currentCulture;
            }
        }

        /// <summary>
        /// Serializes an instance object to XML document.
        /// 
        /// This is an advanced method where you can include and exclude fields from any class - only handy for AOP frameworks
        /// </summary>
        public static string SeralizeObjectToXML<T>(T xmlObject, Type classType, string[] ignoredFields)
        {
            // set US culture to ensure gmls are written/read in the correct way
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                XmlAttributeOverrides overrides = new XmlAttributeOverrides();
                // Fields can only be excluded when both the class type and the field names are
                // given.
                if (ignoredFields != null && classType != null)
                {
                    foreach (string ignoredField in ignoredFields)
                    {
                        if (string.IsNullOrEmpty(ignoredField))
                        {
                            continue;
                        }

                        var attr = new XmlAttributes();
                        attr.XmlIgnore = true;
                        overrides.Add(classType, ignoredField, attr);
                    }
                }

                // build xml data
                StringBuilder xmlData = new StringBuilder();
                // The runtime type is used, not T, so derived members are serialized even when T
                // is object.
                XmlSerializer serializer = new XmlSerializer(xmlObject.GetType(), overrides);
                var ws = new XmlWriterSettings();
                var xw = XmlWriter.Create(xmlData, ws);
                serializer.Serialize(xw, xmlObject);

                // xw is never flushed or disposed here, so output still held in its buffer is not
                // in xmlData.
                return xmlData.ToString();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex.StackTrace);
                // Errors are swallowed and give an empty string; DeserializeXML<T> turns empty
                // input into default(T).
                return string.Empty;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = currentCulture;
            }
        }

        /// <summary>
        /// Serializes an instance object to XML document.
        /// </summary>
        public static string SeralizeObjectToXML<T>(T xmlObject)
        {
            return SeralizeObjectToXML(xmlObject, null, null);
        }

        public static string SeralizeObjectToXML(object xmlObject)
        {
            return SeralizeObjectToXML(xmlObject, null, null);
        }

        /// <summary>
        /// This method will take a simple Clonable object and return a CLONE of the Clonable object - Don't have a circular graph in the object your cloning
        /// </summary>
        public static T CloneByXmlSerialization<T>(T objClone, Type classType, String[] ignoredFields) where T : new()
        {
            var xmlData = SeralizeObjectToXML(objClone, classType, ignoredFields);

            return (T)DeserializeXML(objClone.GetType(), xmlData);
        }

        public static T CloneByXmlSerialization<T>(T objClone) where T : new()
        {
            return CloneByXmlSerialization(objClone, null, null);
        }

        /// <summary>
        /// This method will deep Clone any object.
        /// </summary>
        /// <typeparam name="T">Type of the source object.</typeparam>
        /// <param name="source">Source object.</param>
        /// <returns>Generated deep copy.</returns>
        public static T CloneBySerialization<T>(T source)
        {
            // The check is on the static type T, not on the runtime type of source.
            if (!typeof(T).IsSerializable)
            {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return the default for that object
            if (Object.ReferenceEquals(source, null))
            {
                return default(T);
            }

            IFormatter formatter = new BinaryFormatter();
            Stream stream = new MemoryStream();
            using (stream)
            {
                formatter.Serialize(stream, source);
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Deep copy all fields from an object, including private fields
        /// </summary>
        /// <typeparam name="T">Class of Object</typeparam>
        /// <param name="obj">The object to copy</param>
        /// <returns>Copy with all field values are copied (Deep Copy)</returns>
        public static T DeepCopyByReflection<T>(T obj)
        {
            if (obj == null)
                throw new ArgumentNullException("Object cannot be null");
            return (T)Process(obj);
        }

        private static object Process(object obj)
        {
            if (obj == null)
                return null;
            Type type = obj.GetType();

            if (type.IsValueType || type == typeof(string))
            {
                return obj;
            }
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                var array = obj as Array;
                Array copied = Array.CreateInstance(elementType, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copied.SetValue(Process(array.GetValue(i)), i);
                }
                return Convert.ChangeType(copied, obj.GetType());
            }
            if (type.IsClass)
            {
                // Requires a public parameterless constructor on every class in the graph.
                object toret = Activator.CreateInstance(obj.GetType());

                var fields = type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                foreach (FieldInfo field in fields)
                {
                    object fieldValue = field.GetValue(obj);
                    // Event backing fields are copied by reference, so the copy shares subscribers
                    // with the original.
                    if (obj.GetType().GetEvent(field.Name) != null)
                    {
                        field.SetValue(toret, fieldValue);
                    }
                    else
                    {
                        // Cycles in the object graph cause unbounded recursion.
                        field.SetValue(toret, Process(fieldValue));
                    }

                }
                return toret;
            }
            throw new ArgumentException("Unknown type");

        }

        private static bool IsEvent(object o, FileInfo fi)
        {
            return o.GetType().GetEvent(fi.Name) != null;
        }
    }
}
