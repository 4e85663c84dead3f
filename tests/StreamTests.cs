/*
 * Tests the Stream extensions. Integers of each width round-trip, and reads past the end throw
 * EndOfStreamException. ReadLine splits lines and returns null at the end. CopyTo restores the
 * input's position. Text can be written to a file and to a stream.
 */
using System.IO;
using System.Text;
using GisCore.Extensions.StreamExtensions;
using Xunit;

namespace GisCore.Tests
{
    public class StreamTests
    {
        [Fact]
        public void WrittenIntegersAreReadBack()
        {
            var stream = new MemoryStream();
            stream.WriteInt16(-2);
            stream.WriteInt32(int.MinValue);
            // Extreme values make every byte of each width matter to the round trip.
            stream.WriteInt64(long.MaxValue);
            stream.Position = 0;

            Assert.Equal((short)-2, stream.ReadInt16());
            Assert.Equal(int.MinValue, stream.ReadInt32());
            Assert.Equal(long.MaxValue, stream.ReadInt64());
        }

        [Fact]
        public void ReadingPastTheEndThrows()
        {
            var stream = new MemoryStream(new byte[] { 1, 2, 3 });

            // Three bytes cannot fill four. After that read the stream is at its end, so the
            // one-byte read and the Int32 read throw too.
            Assert.Throws<EndOfStreamException>(() => stream.ReadWholeArray(new byte[4]));
            Assert.Throws<EndOfStreamException>(() => stream.ReadOneByte());
            Assert.Throws<EndOfStreamException>(() => stream.ReadInt32());
        }

        [Fact]
        public void ReadLineSplitsOnEachTerminator()
        {
            var stream = new MemoryStream(Encoding.ASCII.GetBytes("a\r\n\nb\nc"));

            Assert.Equal("a", stream.ReadLine());
            // The \n that follows \r\n gives an empty line, and the last line needs no terminator.
            Assert.Equal("", stream.ReadLine());
            Assert.Equal("b", stream.ReadLine());
            Assert.Equal("c", stream.ReadLine());
            Assert.Null(stream.ReadLine());
        }

        [Fact]
        public void CopyToLeavesTheInputWhereItWas()
        {
            var input = new MemoryStream(new byte[] { 1, 2, 3 });
            input.Position = 1;
            var output = new MemoryStream();

            StreamExtensions.CopyTo(input, output);

            Assert.Equal(new byte[] { 2, 3 }, output.ToArray());
            // Only the two bytes after position 1 are copied, and the input is then set back to
            // position 1.
            Assert.Equal(1, input.Position);
        }

        [Fact]
        public void TextIsWrittenToAFileAndAStream()
        {
            string file = Path.GetTempFileName();
            try
            {
                "line".WriteToFile(file, Encoding.ASCII);
                Assert.Equal("line", File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }

            var stream = new MemoryStream();
            stream.Write("ab");
            stream.Position = 0;
            // The test expects the string's bytes in Encoding.Default.
            Assert.Equal(Encoding.Default.GetBytes("ab"), stream.ReadFully());
        }
    }
}
