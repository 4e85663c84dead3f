/*
 * Tests the LINQ extensions. ForEach calls an action on each item in order. MinBy returns the
 * first item with the smallest key and throws on an empty sequence.
 */
using System;
using System.Collections.Generic;
using GisCore.Extensions.LinqExtension;
using Xunit;

namespace GisCore.Tests
{
    public class SequenceTests
    {
        [Fact]
        public void ForEachAndMinByWalkTheSequence()
        {
            var seen = new List<string>();

            new[] { "ccc", "a", "bb" }.ForEach(seen.Add);

            Assert.Equal(new[] { "ccc", "a", "bb" }, seen);
            Assert.Equal("a", seen.MinBy(s => s.Length));
        }

        [Fact]
        public void MinByPicksTheFirstOfEqualMinima()
        {
            // "aa" has length 2, while "b" and "c" tie at 1, so the first of the two wins.
            Assert.Equal("b", new[] { "aa", "b", "c" }.MinBy(s => s.Length));
        }

        [Fact]
        public void EmptyOrNullArgumentsAreRefused()
        {
            Assert.Throws<InvalidOperationException>(() => new string[0].MinBy(s => s.Length));
            Assert.Throws<ArgumentNullException>(() => new[] { 1 }.ForEach(null));
        }
    }
}
