/*
 * Exercises the parsing extensions that turn text into numbers, booleans and enum values.
 * Overloads without a default throw the framework's parse exceptions, while those given a default
 * return it for unreadable or out-of-range text. Decimal parsing is checked under several thread
 * cultures, and enum parsing ignores case unless told otherwise.
 */
using System;
using System.Globalization;
using System.Threading;
using GisCore.Extensions.StringExtension;
using Xunit;

namespace GisCore.Tests
{
    public class TextToValueTests
    {
        private enum Colour
        {
            Red,
            Green
        }

        [Fact]
        public void TextParsesToValues()
        {
            Assert.Equal(2.5, "2.5".ParseDouble());
            Assert.Equal(-42, "-42".ParseInt());
            Assert.Equal(5000000000L, "5000000000".ParseLong());
            Assert.Equal((byte)255, "255".ParseByte());
            Assert.True("True".ParseBoolean());
            Assert.Equal(255L, "ff".ParseHexToLong());
            Assert.Equal(Colour.Green, "Green".ParseEnum<Colour>());
            Assert.True("1.5".IsNumber());
        }

        [Fact]
        public void ParseDoubleReadsEitherDecimalSeparatorUnderAnyCulture()
        {
            // The culture belongs to the thread and later tests may run on that thread, so it is
            // restored in finally even when an assertion fails.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // de-DE groups with a point and en-US with a comma; neither is read as a group here.
                foreach (string name in new[] { "cs-CZ", "de-DE", "en-US" })
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(name);

                    Assert.Equal(2.75, "2,75".ParseDouble());
                    Assert.Equal(2.75, "2.75".ParseDouble());
                    // The overloads that take a default must read both separators the same way.
                    Assert.Equal(2.75, "2,75".ParseDouble(0));
                    Assert.Equal(2.75, "2.75".ParseDouble(0));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void OverloadsWithADefaultReturnItForUnreadableText()
        {
            Assert.Equal(-1, "x".ParseDouble(-1));
            // NaN text counts as unreadable unless the third argument allows it, as the next line
            // shows.
            Assert.Equal(-1, "NaN".ParseDouble(-1));
            Assert.True(double.IsNaN("NaN".ParseDouble(-1, true)));
            Assert.Equal(-1, "x".ParseInt(-1));
            // 3000000000 is above int.MaxValue (2147483647), so it fails in the same way as
            // unreadable text.
            Assert.Equal(-1, "3000000000".ParseInt(-1));
            Assert.Equal(-1L, "x".ParseLong(-1L));
            Assert.Equal((byte)7, "256".ParseByte(7));
            Assert.True("yes".ParseBoolean(true));
            Assert.Equal(Colour.Red, "Blue".ParseEnum(true, Colour.Red));
        }

        [Fact]
        public void OverloadsWithoutADefaultThrow()
        {
            Assert.Throws<FormatException>(() => "x".ParseDouble());
            Assert.Throws<FormatException>(() => "x".ParseInt());
            Assert.Throws<FormatException>(() => "x".ParseLong());
            // An out-of-range byte surfaces as OverflowException rather than FormatException.
            Assert.Throws<OverflowException>(() => "256".ParseByte());
            Assert.Throws<FormatException>(() => "yes".ParseBoolean());
            Assert.Throws<FormatException>(() => "0x1F".ParseHexToLong());
            Assert.Throws<ArgumentException>(() => "Blue".ParseEnum<Colour>());
            // With false the match is case-sensitive, so lower-case "green" is rejected.
            Assert.Throws<ArgumentException>(() => "green".ParseEnum<Colour>(false));
        }

        [Fact]
        public void NaNIsNoNumberAndSixteenFsAreMinusOne()
        {
            Assert.False("NaN".IsNumber());
            // Sixteen F digits set all 64 bits, which as a signed long is -1 in two's complement.
            Assert.Equal(-1L, "FFFFFFFFFFFFFFFF".ParseHexToLong());
            Assert.Equal(Colour.Green, "gREEN".ParseEnum<Colour>());
        }
    }
}
