/*
 * Binary-serializes object graphs to streams or files and reads them back, and builds a deep clone
 * from a serialize-then-deserialize round trip. Every deserialization installs a TypeBinder seeded
 * with typeof(T) and an optional caller binder, so types from T's assembly still resolve when the
 * recorded assembly name no longer loads. Reflection cloning, XML cloning and XML serialization
 * are passed straight to ObjectUtils.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using GisCore.Utils;

namespace GisCore.Extensions.ObjectExtensions
{
    public static class SerializationExtensions
    {
        /// <summary>
        /// Resolves a recorded type in a fixed order. It tries Type.GetType on "typeName,
        /// assemblyName", then the seed type itself when both full names match exactly, then a
        /// lookup of typeName inside the seed type's assembly, then the wrapped binder. If all of
        /// these fail it throws SerializationException.
        /// </summary>
        private class TypeBinder : SerializationBinder
        {
            Type _type;
            SerializationBinder _binder;

            public TypeBinder(Type type) : this(type, null)
            {
            }

            public TypeBinder(SerializationBinder binder) : this(null, binder)
            {
            }

            public TypeBinder(Type type, SerializationBinder binder)
            {
                _type = type;
                _binder = binder;
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                Type t =
                    Type.GetType(string.Format("{0}, {1}",
                                               typeName,
                                               assemblyName));
                if (t == null &&
                     _type != null)
                {
                    // E.g. when the recorded assembly name carries a version that cannot be
                    // loaded, Type.GetType yields null and the type is still found by name in the
                    // assembly that defines T.
                    if (_type.FullName == typeName &&
                        _type.Assembly.FullName == assemblyName)
                    {
                        t =
                            _type;
                    }
                    else
                    {
                        t =
                             _type.Assembly.GetType(typeName);
                    }
                }
                if (t == null &&
                     _binder != null)
                {
                    // Reached only when the seed-type checks found nothing; a null result from
                    // this binder leads to the exception below.
                    t =
                         _binder.BindToType(assemblyName, typeName);
                }
                if (t == null)
                {
                    throw new SerializationException(string.Format("The type '{0}, {1}' was not found",
                                                                   typeName,
                                                                   assemblyName));
                }
                return t;
            }
        }


        public static T DeserializeBin<T>(string fileName)
        {
            return DeserializeBin<T>(fileName, null);
        }

        public static T DeserializeBin<T>(string fileName, SerializationBinder binder)
        {
            using (Stream stream = File.OpenRead(fileName))
            {
                return DeserializeBin<T>(stream, binder);
            }
        }

        public static T DeserializeBin<T>(Stream stream)
        {
            return DeserializeBin<T>(stream, null);
        }

        /// <summary>
        /// The final cast throws InvalidCastException when the stream holds a graph whose root is
        /// not a T.
        /// </summary>
        public static T DeserializeBin<T>(Stream stream, SerializationBinder binder)
        {
            object result = new BinaryFormatter
            {
                Binder = new TypeBinder(typeof(T), binder)
            }.Deserialize(stream);

            return (T)result;
        }

        /// <summary>
        /// Overwrites any existing file at fileName with the serialized bytes; both streams are
        /// disposed when the copy ends.
        /// </summary>
        public static void SerializeToBin<T>(this T graph, string fileName)
        {
            using (Stream inStream = graph.SerializeToBin())
            {
                using (Stream outStream = File.Create(fileName))
                {
                    inStream.CopyTo(outStream);
                }
            }
        }

        /// <summary>
        /// Returns a MemoryStream rewound to position 0 so callers can read it straight away; the
        /// caller owns it and must dispose it.
        /// </summary>
        public static Stream SerializeToBin<T>(this T graph)
        {
            var serializationStream = new MemoryStream();

            var formatter = new BinaryFormatter();
            formatter.Serialize(serializationStream, graph);

            serializationStream.Position = 0;

            return serializationStream;
        }

        public static T DeepCloneBin<T>(this T obj)
        {
            return obj.DeepCloneBin(null);
        }

        /// <summary>
        /// Every object in the graph must be serializable, and the copy is bound through the same
        /// TypeBinder path as a file load.
        /// </summary>
        public static T DeepCloneBin<T>(this T obj, SerializationBinder binder)
        {
            using (var stream = obj.SerializeToBin())
                return DeserializeBin<T>(stream, binder);
        }

        /// <summary>
        /// Forwards to ObjectUtils; the object overload below calls the same method with T fixed to
        /// object.
        /// </summary>
        public static T DeepCloneByReflection<T>(this T objClone)
        {
            return ObjectUtils.DeepCopyByReflection<T>(objClone);
        }
        public static object DeepCloneByReflection(this object objClone)
        {
            return ObjectUtils.DeepCopyByReflection<object>(objClone);
        }

        /// <summary>
        /// The static helper and the extension form forward to the same ObjectUtils method.
        /// </summary>
        public static String SeralizeObjectToXML(object obj)
        {
            return ObjectUtils.SeralizeObjectToXML(obj);
        }

        public static String SeralizeObjectToXML<T>(this T obj)
        {
            return ObjectUtils.SeralizeObjectToXML(obj);
        }

        public static T XmlDeepClone<T>(this T objClone) where T : new()
        {
            return ObjectUtils.CloneByXmlSerialization(objClone);
        }

        public static T XmlDeepClone<T>(this T objClone, Type classType, string[] ignoredFields) where T : new()
        {
            return ObjectUtils.CloneByXmlSerialization(objClone, classType, ignoredFields);
        }

        public static object XmlDeepClone(this object objClone, Type classType, string[] ignoredFields)
        {
            return ObjectUtils.CloneByXmlSerialization(objClone, classType, ignoredFields);
        }

        public static object XmlDeepClone(this object objClone)
        {
            return ObjectUtils.CloneByXmlSerialization(objClone);
        }
    }
}
