/*
 * Tests that EnumTypeConverter writes an enum value as its EnumDisplayName text and falls back to
 * the member name when the attribute is absent.
 */
using GisCore.Extensions.EnumExtensions;
using Xunit;

namespace GisCore.Tests
{
    public class EnumNameTests
    {
        private enum Unit
        {
            [EnumDisplayName("kilometres")]
            Kilometre,
            Metre
        }

        [Fact]
        public void ConverterGivesTheDisplayNameWhereItIsSet()
        {
            var converter = new EnumTypeConverter(typeof(Unit));

            Assert.Equal("kilometres", converter.ConvertToString(Unit.Kilometre));
            Assert.Equal("Metre", converter.ConvertToString(Unit.Metre));
        }
    }
}
