// Stand-in for ClickOnce's System.Deployment.Application. Mono's System.Deployment lacks
// ApplicationDeployment, and nothing here is network deployed, so IsNetworkDeployed is false.

namespace System.Deployment.Application
{
    /// <summary>
    /// The ClickOnce deployment of the running application.
    /// </summary>
    public class ApplicationDeployment
    {
        private ApplicationDeployment()
        {
        }

        /// <summary>
        /// Gets whether the application was installed by ClickOnce; never here.
        /// </summary>
        public static bool IsNetworkDeployed
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the current deployment; as with ClickOnce, only a network deployed application has
        /// one.
        /// </summary>
        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidOperationException("The application is not network deployed."); }
        }

        /// <summary>
        /// Gets the version of the deployment.
        /// </summary>
        public Version CurrentVersion
        {
            get { return null; }
        }
    }
}
