/*
 * Tests the expansion of %NAME% environment variables in text. The constructor sets the variable
 * that each test reads.
 */
using System;
using System.IO;
using GisCore.Extensions.StringExtension;
using Xunit;

namespace GisCore.Tests
{
    public class EnvironmentVariableTests
    {
        public EnvironmentVariableTests()
        {
            Environment.SetEnvironmentVariable("GISCORE_TEST_DIR", "maps");
        }

        [Fact]
        public void VariablesInTextAreReplaced()
        {
            // The child process prints $(APPLICATION_DIRECTORY) evaluated as its second line, and
            // that must equal the folder of the built assembly.
            Assert.Equal(Path.GetDirectoryName(ProgramHost.Program), ProgramHost.Run()[1]);
            Assert.Equal("maps/a.shp", "%GISCORE_TEST_DIR%/a.shp".EvaluateEnvironmentVariables());
            Assert.Equal("maps-maps", "%GISCORE_TEST_DIR%-%GISCORE_TEST_DIR%".ExpandEnvironmentVariables());
        }

        [Fact]
        public void UnknownNamesKeepTheirPercentSigns()
        {
            Assert.Equal("%GISCORE_NO_SUCH%/maps", "%GISCORE_NO_SUCH%/%GISCORE_TEST_DIR%".ExpandEnvironmentVariables());
            // Percent pairs that name no variable stay as written, including the %off% pair here.
            Assert.Equal("50%off%GISCORE_NO_SUCH%", "50%off%GISCORE_NO_SUCH%".ExpandEnvironmentVariables());
        }

        [Fact]
        public void TextWithFewerThanTwoPercentSignsIsReturnedAsItIs()
        {
            Assert.Equal("50%GISCORE_TEST_DIR", "50%GISCORE_TEST_DIR".ExpandEnvironmentVariables());
        }
    }
}
