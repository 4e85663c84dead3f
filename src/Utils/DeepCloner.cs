using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace GisCore.Utils
{
    /// <summary>
    /// Creates deep copies of serializable objects.
    /// </summary>
    public static class DeepCloner
    {
        /// <summary>
        /// Deep clones the object by binary serialization.
        /// </summary>
        /// <typeparam name="T">Type of the object.</typeparam>
        /// <param name="obj">Object to clone.</param>
        /// <returns>Cloned object.</returns>
        public static T DeepClone<T>(T obj)
        {
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                // The whole object graph must be [Serializable], otherwise BinaryFormatter throws.
                formatter.Serialize(stream, obj);
                // The stream is rewound so deserialization starts at the first written byte.
                stream.Position = 0;

                return (T)formatter.Deserialize(stream);
            }
        }
    }
}
