using System;
using System.IO;
using System.Text;
using GisCore.Extensions.StringExtension;

namespace GisCore.Extensions.StreamExtensions
{
    public static class StreamExtensions
    {
        /// <summary>
        /// Reads a single byte from the stream.
        /// </summary>
        public static byte ReadOneByte(this Stream input)
        {
            var data = input.ReadByte();
            if (data < 0)
                throw new EndOfStreamException(string.Format("End of stream reached with {0} bytes left to read", 1));
            return (byte)data;
        }

        /// <summary>
        /// Reads a 16-bit signed integer from the given stream.
        /// </summary>
        /// <param name="input">
        /// The stream to read the data from
        /// </param>
        /// <returns>
        /// The 16-bit integer read
        /// </returns>
        /// <exception cref="EndOfStreamException">
        /// The stream doesn't contain enough data
        /// </exception>

        public static Int16 ReadInt16(this Stream input)
        {
            byte[] data = new byte[2];
            ReadWholeArray(input, data);
            // BitConverter uses the machine's byte order, and the Write methods use the same
            // order, so values round-trip on one architecture.
            return BitConverter.ToInt16(data, 0);
        }


        /// <summary>
        /// Reads a 16-bit unsigned integer from the given stream.
        /// </summary>
        /// <param name="input">
        /// The stream to read the data from
        /// </param>
        /// <returns>
        /// The 16-bit integer read
        /// </returns>
        /// <exception cref="EndOfStreamException">
        /// The stream doesn't contain enough data
        /// </exception>

        public static UInt16 ReadUInt16(this Stream input)
        {
            byte[] data = new byte[2];
            ReadWholeArray(input, data);
            return BitConverter.ToUInt16(data, 0);
        }


        /// <summary>
        /// Reads a 32-bit signed integer from the given stream.
        /// </summary>
        /// <param name="input">
        /// The stream to read the data from
        /// </param>
        /// <returns>
        /// The 32-bit integer read
        /// </returns>
        /// <exception cref="EndOfStreamException">
        /// The stream doesn't contain enough data
        /// </exception>

        public static Int32 ReadInt32(this Stream input)
        {
            byte[] data = new byte[4];
            ReadWholeArray(input, data);
            return BitConverter.ToInt32(data, 0);
        }


        /// <summary>
        /// Reads a 64-bit signed integer from the given stream.
        /// </summary>
        /// <param name="input">
        /// The stream to read the data from
        /// </param>
        /// <returns>
        /// The 64-bit integer read
        /// </returns>
        /// <exception cref="EndOfStreamException">
        /// The stream doesn't contain enough data
        /// </exception>

        public static Int64 ReadInt64(this Stream input)
        {
            byte[] data = new byte[8];
            ReadWholeArray(input, data);
            return BitConverter.ToInt64(data, 0);
        }


        /// <summary>
        /// Writes a 16-bit signed integer to the given stream.
        /// </summary>
        /// <param name="output">
        /// The stream to write the data to
        /// </param>

        public static void WriteInt16(this Stream output, Int16 value)
        {
            // Writes 2 bytes in the machine's byte order, e.g. little-endian on x86.
            byte[] data = BitConverter.GetBytes(value);
            output.Write(data, 0, data.Length);
        }


        /// <summary>
        /// Writes a 32-bit signed integer to the given stream.
        /// </summary>
        /// <param name="output">
        /// The stream to write the data to
        /// </param>

        public static void WriteInt32(this Stream output, Int32 value)
        {
            byte[] data = BitConverter.GetBytes(value);
            output.Write(data, 0, data.Length);
        }


        /// <summary>
        /// Writes a 64-bit signed integer to the given stream.
        /// </summary>
        /// <param name="output">
        /// The stream to write the data to
        /// </param>

        public static void WriteInt64(this Stream output, Int64 value)
        {
            byte[] data = BitConverter.GetBytes(value);
            output.Write(data, 0, data.Length);
        }


        /// <summary>
        /// Reads input.Length, so the input must be seekable. The buffer is capped at 32 KB
        /// (0x8000) and shrunk to the input's length when that is smaller.
        /// </summary>
        public static void CopyTo(this Stream input, Stream output)
        {
            int bufferSize = 0x8000;
           
            // An empty input gives a zero-length buffer, so the first Read returns 0 and nothing
            // is written.
            if (input.Length < bufferSize)
            {
                bufferSize = (int)input.Length;
            }

            CopyTo(input, output, bufferSize);
        }


        public static void CopyTo(this Stream input, Stream output, int bufferSize)
        {
            CopyTo(input, output, bufferSize, true);
        }
        /// <summary>
        /// Copies from the current position to the end. With resetPosition the input moves back to
        /// where the copy started, which needs a seekable input.
        /// </summary>
        public static void CopyTo(this Stream input, Stream output, int bufferSize, bool resetPosition)
        {
            var buffer = new byte[bufferSize];
            long lastPosition = input.Position;
            while (true)
            {
                // Read may return fewer bytes than asked, so only the count read is written.
                int read = input.Read(buffer, 0, buffer.Length);
                if (read <= 0)
                {
                    break;
                }

                output.Write(buffer, 0, read);
            }

            if (resetPosition)
            {
                input.Position = lastPosition;
            }
        }


        public static void ReadWholeArray(this Stream stream, byte[] data)
        {
            ReadWholeArray(stream, data, 0, data.Length);
        }


        public static void WriteWholeArray(this Stream stream, byte[] data)
        {
            stream.Write(data, 0, data.Length);
        }


        /// <summary>
        /// Loops because Read may return fewer bytes than requested. If the stream ends first it
        /// throws EndOfStreamException with the count still missing. A count of 0 reads nothing.
        /// </summary>
        public static void ReadWholeArray(this Stream stream, byte[] data, int offset, int count)
        {
            var required = count;
            while (required > 0)
            {
                var read = stream.Read(data, offset, required);

                if (read <= 0)
                    throw new EndOfStreamException(string.Format("End of stream reached with {0} bytes left to read", required));

                required -= read;
                offset += read;
            }
        }

        /// <summary>
        /// Reads from the current position to the end in 32 KB chunks. A stream already at its end
        /// gives an empty array.
        /// </summary>
        public static byte[] ReadFully(this Stream stream)
        {
            var buffer = new byte[32768];

            using (var ms = new MemoryStream())
            {
                while (true)
                {
                    int read = stream.Read(buffer, 0, buffer.Length);

                    if (read > 0)
                        ms.Write(buffer, 0, read);
                    else
                        return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Reads data from a stream until the end is reached. The
        /// data is returned as a byte array. An IOException is
        /// thrown if any of the underlying IO calls fail.
        /// </summary>
        /// <param name="stream">The stream to read data from</param>
        /// <param name="initialLength">The initial buffer length</param>
        public static byte[] ReadFully(this Stream stream, int initialLength)
        {
            // If we've been passed an unhelpful initial length, just
            // use 32K
            if (initialLength < 1)
            {
                initialLength = 32768;
            }

            // Example with initialLength 4 and 9 bytes left: read 4, probe byte 5 and grow to 8,
            // read 3 more, probe byte 9 and grow to 16, then trim to 9.
            byte[] buffer = new byte[initialLength];
            int read = 0;

            int chunk;
            while ((chunk = stream.Read(buffer, read, buffer.Length - read)) > 0)
            {
                read += chunk;

                // If we've reached the end of our buffer, check to see if there's
                // any more information
                if (read == buffer.Length)
                {
                    // Probing one byte avoids doubling when the data ends exactly at the buffer
                    // size. In that case the full buffer is returned without a copy.
                    int nextByte = stream.ReadByte();

                    // End of stream? If so, we're done
                    if (nextByte == -1)
                    {
                        return buffer;
                    }

                    // Nope. Resize the buffer, put in the byte we've just
                    // read, and continue
                    byte[] newBuffer = new byte[buffer.Length * 2];
                    Array.Copy(buffer, newBuffer, buffer.Length);
                    newBuffer[read] = (byte)nextByte;
                    buffer = newBuffer;
                    read++;
                }
            }
            // Buffer is now too big. Shrink it.
            byte[] ret = new byte[read];
            Array.Copy(buffer, ret, read);
            return ret;
        }


        /// <summary>
        /// Reads one line of single-byte text and returns null at the end of the stream and "" for
        /// a blank line. It accepts "\n", "\r\n" and a lone "\r" as terminators and leaves the
        /// stream just past the terminator.
        /// </summary>
        public static string ReadLine(this Stream stream)
        {
            if (!stream.CanSeek)
            {
                throw new IOException("Stream must support 'Seek' operation.");
            }

            // Reads ahead up to 256 bytes and later seeks back, so the stream must be seekable.
            long lineStartPos = stream.Position;
            byte[] buf = new byte[256];
            int bufLen = stream.Read(buf, 0, buf.Length);

            if (bufLen <= 0) return null;

            StringBuilder sb = new StringBuilder(128);
            int termLen = 0;
            bool lineDone = false;

            // read first line
            while (bufLen > 0 && !lineDone)
            {
                // search line terminator in the buffer
                for (int i = 0; i < bufLen && !lineDone; i++)
                {
                    // Each byte becomes one char, so byte and char counts match and the final seek
                    // can use sb.Length.
                    char ch = (char)buf[i];
                    switch (ch)
                    {
                        case '\r':
                            // A second '\r' ends the line, so "\r\r" counts as two line ends.
                            if (termLen > 0)
                            {
                                lineDone = true;
                                // This leaves only the switch; the for loop stops on lineDone.
                                break;
                            }
                            termLen++;
                            break;

                        case '\n':
                            termLen++;
                            lineDone = true;
                            break;

                        default:
                            // A byte after a lone '\r' begins the next line and is not consumed.
                            if (termLen > 0)
                            {
                                lineDone = true;
                                break;
                            }
                            sb.Append(ch);
                            break;
                    }
                }

                // buffer completly read, read next one
                if (!lineDone)
                    bufLen = stream.Read(buf, 0, buf.Length);
            }

            // Example: "ab\r\ncd" read from position 0 returns "ab" and leaves the stream at 4.
            stream.Seek(lineStartPos + sb.Length + termLen, SeekOrigin.Begin);
            return sb.ToString();
        }


        public static void WriteToFile(this string data, string fileName)
        {
            // Encoding.Default is the platform's default encoding, which can differ between
            // machines.
            WriteToFile(data, fileName, Encoding.Default);
        }


        public static void WriteToFile(this string data, string fileName, Encoding encoding)
        {
            WriteToFile(encoding.GetBytes(data), fileName);
        }


        public static void WriteToFile(this byte[] data, string fileName)
        {
            // FileMode.Create replaces any existing file.
            FileStream fstream = new FileStream(fileName, FileMode.Create);
            try
            {
                fstream.Write(data, 0, data.Length);
            }
            finally
            {
                fstream.Close();
            }
        }

        /// <summary>
        /// Writes a string to the current stream
        /// </summary>
        /// <param name="stream">The current stream</param>
        /// <param name="data">The data to write</param>
        public static void Write(this Stream stream, string data)
        {
            Write(stream, data, true);
        }
        /// <summary>
        /// Writes a string to the current stream
        /// </summary>
        /// <param name="stream">The current stream</param>
        /// <param name="data">The data to write</param>
        /// <param name="flush">If true, immediatly invokes the output stream's Flush()</param>
        public static void Write(this Stream stream, string data, bool flush)
        {
            // Null or empty text writes nothing and skips the flush.
            if (string.IsNullOrEmpty(data)) return;
            
            // The byte encoding comes from the GetBytes string extension.
            byte[] bytes = data.GetBytes();
            stream.Write(bytes, 0, bytes.Length);

            if (flush)
            {
                stream.Flush();
            }
        }
    }
}
