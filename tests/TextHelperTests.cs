using GisCore.Extensions.StringExtension;
using Xunit;

namespace GisCore.Tests
{
    public class TextHelperTests
    {
        [Fact]
        public void MakeRelativePathGivesAnUnescapedPath()
        {
            Assert.Equal(@"my maps\a b.shp", "/data/my maps/a b.shp".MakeRelativePath("/data/"));
        }
    }
}
