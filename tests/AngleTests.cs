/*
 * Tests the text parsers. ParseAngle turns degree, minute and second text with an optional N/S/E/W
 * letter into signed decimal degrees. ParseAngleSections splits the text into its parts, and
 * ParseDistance separates a number from its unit.
 */
using System;
using GisCore.Extensions.StringExtension;
using Xunit;

namespace GisCore.Tests
{
    public class AngleTests
    {
        [Fact]
        public void AngleTextParsesToDegrees()
        {
            // 50 + 5/60 + 24/3600 = 50 + 0.08333 + 0.00667 = 50.09, compared to nine decimals.
            Assert.Equal(50.09, "50°05'24\"N".ParseAngle(), 9);
        }

        /// <summary>
        /// W and S give negative degrees. Decimal minutes count as well: 05.4' is 5.4/60 = 0.09°.
        /// Text with spaces or with only the ° sign also parses.
        /// </summary>
        [Theory]
        [InlineData("50°05.4'N", 50.09)]
        [InlineData("50 05.4", 50.09)]
        [InlineData("50.09°", 50.09)]
        [InlineData("14°25'12\"W", -14.42)]
        [InlineData("50.09 S", -50.09)]
        public void EachFormatAndDirectionIsRead(string text, double degrees)
        {
            Assert.Equal(degrees, text.ParseAngle(), 9);
        }

        [Fact]
        public void SectionsTellTheFormat()
        {
            Assert.Equal(new[] { "50", "05", "24.5", "N" }, "50°05'24.5\"N".ParseAngleSections());
            // With no direction letter, the last section is an empty string.
            Assert.Equal(new[] { "50", "05.4", "" }, "50°05.4'".ParseAngleSections());
            Assert.Equal(new[] { "50", "E" }, "50°E".ParseAngleSections());
        }

        [Fact]
        public void TextInNoAngleFormatThrows()
        {
            Assert.Throws<ArgumentException>(() => "north".ParseAngle());
        }

        [Fact]
        public void DistanceSplitsNumberAndUnit()
        {
            string units;

            Assert.Equal(12.5, "12.5 km".ParseDistance(out units));
            Assert.Equal("km", units);
            // Text with no number gives NaN but still returns the unit.
            Assert.True(double.IsNaN(" km".ParseDistance(out units)));
            Assert.Equal("km", units);
        }
    }
}
