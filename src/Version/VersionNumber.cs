using System.Deployment.Application;
using System.Reflection;

namespace GisCore.Version
{

    /// <summary>
    /// Provides the version number of GIS Core Library.
    /// </summary>
    public static class VersionNumber
    {

        /// <summary>
        /// Gets the application's version number.
        /// When network deployed, the deployment's current version is returned;
        /// otherwise the entry assembly's version is returned.
        /// </summary>
        /// <returns>System.Version that indicates the version of the application.</returns>
        public static System.Version GetVersionNumber()
        {
            // Network Deployにより配備されている
            if (ApplicationDeployment.IsNetworkDeployed)
            {
                // ClickOnce installs report the deployment version, which can differ from the
                // assembly version.
                return ApplicationDeployment.CurrentDeployment.CurrentVersion;
            }
            // アセンブリ名からバージョン情報を取得
            else return Assembly.GetEntryAssembly().GetName().Version;

        }

    }
}
