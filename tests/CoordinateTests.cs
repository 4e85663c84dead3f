using GisCore.Utils;
using Xunit;

namespace GisCore.Tests
{
    public class CoordinateTests
    {
        [Fact]
        public void WgsConvertsToJtskAndBack()
        {
            // PROJ's Krovak (cs2cs, same Bessel ellipsoid and TOWGS84 shift) gives these figures with
            // both signs turned.
            double[] jtsk = CoordinateConverter.WGSToJtskConvert(new[] { 14.42, 50.09 });

            Assert.Equal(742860.13, jtsk[0], 2);
            Assert.Equal(1042721.34, jtsk[1], 2);

            double[] wgs = CoordinateConverter.JtskToWGSConvert(jtsk);

            Assert.InRange(wgs[0], 14.42 - 1e-6, 14.42 + 1e-6);
            Assert.InRange(wgs[1], 50.09 - 1e-6, 50.09 + 1e-6);
        }
    }
}
