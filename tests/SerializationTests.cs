/*
 * Tests the binary, XML and reflection copy helpers on a small Point. Each copy must be a new
 * object with a new array and equal values. Also covers binary data whose type name no longer
 * resolves and must be read through a SerializationBinder, and the inputs that the helpers refuse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using GisCore.Extensions.ObjectExtensions;
using GisCore.Utils;
using Xunit;

namespace GisCore.Tests
{
    public class SerializationTests
    {
        /// <summary>
        /// Marked Serializable so the binary helpers can write it; Item and Holder lack the
        /// attribute.
        /// </summary>
        [Serializable]
        public class Point
        {
            public string Name;
            public double[] Coordinates;
        }

        public class Item
        {
            public string Name;
        }

        public class Holder
        {
            public Item[] Items;
        }

        /// <summary>
        /// Writes every type under a name that no assembly holds, as data from a renamed type.
        /// </summary>
        private class RenamingBinder : SerializationBinder
        {
            public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                // Every type is written under this assembly and type name, so deserialization
                // without this binder cannot resolve it.
                assemblyName = "Gone, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
                typeName = "Gone.Point";
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Maps the written name back to Point; any other name gives null.
                return typeName == "Gone.Point" ? typeof(Point) : null;
            }
        }

        private static Point Sample()
        {
            return new Point { Name = "a", Coordinates = new[] { 14.42, 50.09 } };
        }

        /// <summary>
        /// The array must be a new one too, or a shallow copy would pass.
        /// </summary>
        private static void AssertSampleCopy(Point original, Point copy)
        {
            Assert.NotSame(original, copy);
            Assert.NotSame(original.Coordinates, copy.Coordinates);
            Assert.Equal(original.Name, copy.Name);
            Assert.Equal(original.Coordinates, copy.Coordinates);
        }

        [Fact]
        public void BinaryRoundTripThroughAFileAndAStream()
        {
            Point original = Sample();
            string file = Path.GetTempFileName();
            try
            {
                original.SerializeToBin(file);
                AssertSampleCopy(original, SerializationExtensions.DeserializeBin<Point>(file));
            }
            finally
            {
                File.Delete(file);
            }

            // The returned stream is read back without being rewound.
            using (Stream stream = original.SerializeToBin())
            {
                AssertSampleCopy(original, SerializationExtensions.DeserializeBin<Point>(stream));
            }
        }

        [Fact]
        public void BinaryClonesAreDeepCopies()
        {
            Point original = Sample();

            AssertSampleCopy(original, original.DeepCloneBin());
            // Four different clone routes must each produce a deep copy.
            AssertSampleCopy(original, DeepCloner.DeepClone(original));
            AssertSampleCopy(original, ObjectUtils.CloneBySerialization(original));
            AssertSampleCopy(original, original.DeepCloneByReflection());
        }

        [Fact]
        public void DeserializeBinAsksTheBinderForATypeThatNoLongerResolves()
        {
            var stream = new MemoryStream();
            // The data names Gone.Point rather than Point.
            new BinaryFormatter { Binder = new RenamingBinder() }.Serialize(stream, Sample());
            stream.Position = 0;

            AssertSampleCopy(Sample(), SerializationExtensions.DeserializeBin<Point>(stream, new RenamingBinder()));
            stream.Position = 0;
            // Without the binder, the written name resolves to no type, so reading throws
            // SerializationException.
            Assert.Throws<SerializationException>(() => SerializationExtensions.DeserializeBin<Point>(stream));
        }

        [Fact]
        public void XmlRoundTrip()
        {
            Point original = Sample();

            string xml = ObjectUtils.SeralizeObjectToXML(original);

            AssertSampleCopy(original, ObjectUtils.DeserializeXML<Point>(xml));
            AssertSampleCopy(original, original.XmlDeepClone());
            // Empty XML gives null rather than an exception.
            Assert.Null(ObjectUtils.DeserializeXML<Point>(""));
        }

        [Fact]
        public void XmlIgnoresTheGivenFields()
        {
            // The listed Name field is left out of the XML, so the copy keeps its default of null.
            Point copy = Sample().XmlDeepClone(typeof(Point), new[] { "Name" });

            Assert.Null(copy.Name);
            Assert.Equal(new[] { 14.42, 50.09 }, copy.Coordinates);
        }

        [Fact]
        public void CopiesRefuseWhatTheyCannotWrite()
        {
            // XmlSerializer cannot write a dictionary, and the helper returns an empty string
            // instead of throwing.
            Assert.Equal(string.Empty, ObjectUtils.SeralizeObjectToXML(new Dictionary<string, int>()));
            // Item lacks the Serializable attribute, so CloneBySerialization refuses it.
            Assert.Throws<ArgumentException>(() => ObjectUtils.CloneBySerialization(new Item()));
            Assert.Throws<ArgumentNullException>(() => ObjectUtils.DeepCopyByReflection<Item>(null));
        }

        [Fact]
        public void DeepCopyByReflectionCopiesAnArrayOfTheCallersClass()
        {
            // Neither type is marked Serializable, yet the reflection copy must still copy the
            // array and each of its elements.
            var original = new Holder { Items = new[] { new Item { Name = "a" } } };

            var copy = original.DeepCloneByReflection();

            Assert.NotSame(original.Items, copy.Items);
            Assert.NotSame(original.Items[0], copy.Items[0]);
            Assert.Equal("a", copy.Items[0].Name);
        }
    }
}
