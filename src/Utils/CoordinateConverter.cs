using ProjNet.IO.CoordinateSystems;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using Logger = NLog.Logger;
using LogManager = NLog.LogManager;

namespace GisCore.Utils
{
    /// <summary>
    /// Coordinate system converter.
    /// </summary>
    public static class CoordinateConverter
    {
        /// <summary>
        /// JTSK to WGS translation structure.
        /// </summary>
        private static ICoordinateTransformation jtskToWGStranslation;

        /// <summary>
        /// WGS to JTSK translation structure.
        /// </summary>
        private static ICoordinateTransformation wgsToJTSKtranslation;

        // initialize translation objects
        static CoordinateConverter()
        {
            CoordinateSystemFactory factory = new CoordinateSystemFactory();
            CoordinateSystem wgs84 = GeographicCoordinateSystem.WGS84;
            // Krovak projection on the Bessel 1841 ellipsoid, with a seven-parameter shift to
            // WGS84; the -1 scales turn axes that point west and south into positive values.
            var jtskWktString = @"PROJCS[""S-JTSK_Krovak_East_North"",GEOGCS[""GCS_S_JTSK"",DATUM[""Jednotne_Trigonometricke_Site_Katastralni"",SPHEROID[""Bessel_1841"",6377397.155,299.1528128],TOWGS84[570.8,85.7,462.8,4.998,1.587,5.261,3.56]],PRIMEM[""Greenwich"",0],UNIT[""Degree"",0.0174532925199433]],PROJECTION[""Krovak""],PARAMETER[""False_Easting"",0],PARAMETER[""False_Northing"",0],PARAMETER[""Pseudo_Standard_Parallel_1"",78.5],PARAMETER[""Scale_Factor"",0.9999],PARAMETER[""Azimuth"",30.28813975277778],PARAMETER[""Longitude_Of_Center"",24.83333333333333],PARAMETER[""Latitude_Of_Center"",49.5],PARAMETER[""X_Scale"",-1],PARAMETER[""Y_Scale"",-1],PARAMETER[""XY_Plane_Rotation"",0],UNIT[""Meter"",-1],AUTHORITY[""EPSG"",""102067""]]";
            ProjectedCoordinateSystem jtsk = CoordinateSystemWktReader.Parse(jtskWktString) as ProjectedCoordinateSystem;

            // Both fields hold the same WGS84-to-JTSK transform; the JTSK-to-WGS direction comes
            // from Inverse() in JtskToWGSConvert.
            jtskToWGStranslation = new CoordinateTransformationFactory().CreateFromCoordinateSystems(wgs84, jtsk);
            wgsToJTSKtranslation = new CoordinateTransformationFactory().CreateFromCoordinateSystems(wgs84, jtsk);
        }

        /// <summary>
        /// Converts from JTSK to WGS coordinates.
        /// </summary>
        /// <param name="values">coordinates in JTSK</param>
        /// <returns>coordinates in WGS</returns>
        public static double[] JtskToWGSConvert(double[] values)
        {
            // Inverse() is called on every conversion rather than once.
            return jtskToWGStranslation.MathTransform.Inverse().Transform(values);
        }

        /// <summary>
        /// Converts from WGS to JTSK coordinates.
        /// </summary>
        /// <param name="values">coordinates in WGS</param>
        /// <returns>coordinates in JTSK</returns>
        public static double[] WGSToJtskConvert(double[] values)
        {
            // Input order follows ProjNet geographic axes: longitude first, then latitude, in
            // degrees.
            return wgsToJTSKtranslation.MathTransform.Transform(values);
        }
    }
}
