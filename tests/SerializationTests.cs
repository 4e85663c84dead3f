using System;
using GisCore.Extensions.ObjectExtensions;
using GisCore.Utils;
using Xunit;

namespace GisCore.Tests
{
    public class SerializationTests
    {
        public class Item
        {
            public string Name;
        }

        public class Holder
        {
            public Item[] Items;
        }

        [Fact]
        public void DeepCopyByReflectionCopiesAnArrayOfTheCallersClass()
        {
            var original = new Holder { Items = new[] { new Item { Name = "a" } } };

            var copy = original.DeepCloneByReflection();

            Assert.NotSame(original.Items, copy.Items);
            Assert.NotSame(original.Items[0], copy.Items[0]);
            Assert.Equal("a", copy.Items[0].Name);
        }
    }
}
