using System;
using System.Diagnostics;
using GisCore.Extensions.StringExtension;
using GisCore.Version;

namespace GisCore.Tests
{
    /// <summary>
    /// Runs this assembly as a program of its own, as the map application runs the library: then
    /// it is the entry assembly and its folder is the application's. The test runner's own domain
    /// has neither.
    /// </summary>
    public static class ProgramHost
    {
        /// <summary>
        /// The program's file where it was built; the runner loads a shadow copy.
        /// </summary>
        public static readonly string Program = new Uri(typeof(ProgramHost).Assembly.CodeBase).LocalPath;

        public static void Main()
        {
            Console.WriteLine(VersionNumber.GetVersionNumber());
            Console.WriteLine("$(APPLICATION_DIRECTORY)".EvaluateEnvironmentVariables());
        }

        /// <summary>
        /// Runs Main in a new process and returns the lines it printed.
        /// </summary>
        public static string[] Run()
        {
            bool mono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(mono ? "mono" : Program, mono ? "\"" + Program + "\"" : "")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            }
        }
    }
}
