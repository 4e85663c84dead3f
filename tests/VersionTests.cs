using Xunit;

namespace GisCore.Tests
{
    public class VersionTests
    {
        [Fact]
        public void VersionIsTheEntryAssemblys()
        {
            // The project sets this assembly's version to 1.2.3.4.
            Assert.Equal("1.2.3.4", ProgramHost.Run()[0]);
        }
    }
}
