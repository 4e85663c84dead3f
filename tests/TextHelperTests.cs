/*
 * Checks the string extension methods with fixed inputs: folding accented letters to ASCII,
 * removing a leading prefix, repeating text, regex matching, case-insensitive search, encoding to
 * bytes and building relative paths, including how they treat empty, null, negative and unmatched
 * operands.
 */
using System;
using System.Text;
using GisCore.Extensions.StringExtension;
using Xunit;

namespace GisCore.Tests
{
    public class TextHelperTests
    {
        [Fact]
        public void TextIsTransformed()
        {
            Assert.Equal("Prilis zlutoucky kun upel DABELSKE ODY", "Příliš žluťoučký kůň úpěl ĎÁBELSKÉ ÓDY".ToAscii());
            Assert.Equal("cd", "abcd".Sub("ab"));
            Assert.Equal("ababab", "ab".Multiply(3));
            Assert.True("N50".IsMatch(@"^[NS]\d+$"));
            Assert.True("Prague".ContainsIgnoreCase("AGU"));
            // Encoding.Unicode is little-endian UTF-16, so 'a' (0x0061) gives two bytes with the
            // low byte first.
            Assert.Equal(new byte[] { 0x61, 0 }, "a".GetBytes(Encoding.Unicode));
        }

        [Fact]
        public void ToAsciiKeepsCharactersOutsideItsTable()
        {
            Assert.Equal("Łodz", "Łódź".ToAscii());
        }

        [Fact]
        public void SubAndMultiplyCheckTheirOperands()
        {
            Assert.Equal("abcd", "abcd".Sub(""));
            // Sub only strips text that the string starts with, so a match at the end of the
            // string is refused.
            Assert.Throws<InvalidOperationException>(() => "abcd".Sub("cd"));
            Assert.Throws<ArgumentNullException>(() => ((string)null).Sub("a"));
            Assert.Equal("", "ab".Multiply(0));
            Assert.Throws<ArgumentException>(() => "ab".Multiply(-1));
        }

        [Fact]
        public void MakeRelativePathGivesAnUnescapedPath()
        {
            Assert.Equal(@"my maps\a b.shp", "/data/my maps/a b.shp".MakeRelativePath("/data/"));
        }
    }
}
