/*
 * Parses the two command-line arguments as angle text into decimal degrees with ParseAngle,
 * converts the pair to S-JTSK with CoordinateConverter and prints both pairs. The exit code is 2
 * for a wrong argument count, 1 for text that fails to parse and 0 on success.
 */
using System;
using GisCore.Extensions.StringExtension;
using GisCore.Utils;

namespace GisCore.Example
{
    /// <summary>
    /// Converts a WGS84 latitude and longitude, given as angle text, to S-JTSK coordinates.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: Example.exe LATITUDE LONGITUDE   (such as 50°05'24\"N 14°25'12\"E)");
                // Code 2 marks wrong usage and keeps it apart from 1, which means unparsable text.
                return 2;
            }

            double latitude;
            double longitude;
            try
            {
                latitude = args[0].ParseAngle();
                longitude = args[1].ParseAngle();
            }
            catch (ArgumentException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }

            // The converter takes the longitude first.
            double[] jtsk = CoordinateConverter.WGSToJtskConvert(new[] { longitude, latitude });
            // The WGS84 degrees are printed to six decimals and the S-JTSK figures to two.
            Console.WriteLine("WGS84 {0:F6}, {1:F6} -> S-JTSK {2:F2}, {3:F2}", latitude, longitude, jtsk[0], jtsk[1]);
            return 0;
        }
    }
}
