/*
 * Tests DispatchingObservableCollection. Its Add inserts at index 0 and raises CollectionChanged
 * with that index, and its UpdateItem replaces the item at an index, ignoring indexes out of
 * range.
 */
using System.Collections.Generic;
using GisCore.Collections;
using Xunit;

namespace GisCore.Tests
{
    public class DispatchingCollectionTests
    {
        [Fact]
        public void AddPutsTheItemAtTheFront()
        {
            var collection = new DispatchingObservableCollection<string>();
            var changes = new List<string>();
            collection.CollectionChanged += (s, e) => changes.Add(e.Action + "@" + e.NewStartingIndex);

            collection.Add("a");
            collection.Add("b");

            Assert.Equal(new[] { "b", "a" }, collection);
            Assert.Equal(new[] { "Add@0", "Add@0" }, changes);
        }

        [Fact]
        public void UpdateItemReplacesOnlyInRange()
        {
            var collection = new DispatchingObservableCollection<string>();
            collection.Add("a");
            collection.Add("b");

            // After the two adds, index 1 holds "a", so it becomes "c". Indexes 2 and -1 lie
            // outside the two items and change nothing.
            collection.UpdateItem(1, "c");
            collection.UpdateItem(2, "d");
            collection.UpdateItem(-1, "d");

            Assert.Equal(new[] { "b", "c" }, collection);
        }
    }
}
