/*
 * Tests that ThrowIfNull puts the argument's name into ArgumentNullException.ParamName, whether
 * the name is given as text or as a lambda naming the variable. Also tests that GetPropertyName
 * turns a member-access lambda into a dotted path.
 */
using System;
using GisCore.Extensions;
using GisCore.Extensions.System;
using Xunit;

namespace GisCore.Tests
{
    public class ArgumentCheckTests
    {
        private class Layer
        {
            public Layer Parent { get; set; }

            public string Name { get; set; }
        }

        [Fact]
        public void ThrowIfNullNamesTheArgument()
        {
            Layer layer = null;

            Assert.Equal("layer", Assert.Throws<ArgumentNullException>(() => layer.ThrowIfNull("layer")).ParamName);
            Assert.Equal("layer", Assert.Throws<ArgumentNullException>(() => layer.ThrowIfNull(() => layer)).ParamName);
            // Only the target is checked: the lambda names the null variable, yet a non-null
            // target passes.
            new Layer().ThrowIfNull(() => layer);
        }

        [Fact]
        public void MemberNamesFollowTheExpression()
        {
            Assert.Equal("Parent.Name", Property.GetPropertyName<Layer>(l => l.Parent.Name));
            Assert.Equal("Name", new Layer().GetPropertyName(l => l.Name));
            // An expression that is not a member chain throws.
            Assert.Throws<Exception>(() => Property.GetPropertyName(() => "a" + "b".Length));
        }
    }
}
