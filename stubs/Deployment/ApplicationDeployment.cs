// Stand-in for System.Deployment.Application.ApplicationDeployment (ClickOnce), whose assembly Mono
// ships empty. Only the members the DMC program (179) calls: a program started here is never
// network-deployed, so there is no current deployment and its arguments come from the command line.
namespace System.Deployment.Application
{
    public class ApplicationDeployment
    {
        public static bool IsNetworkDeployed { get { return false; } }

        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidOperationException("The application is not network deployed."); }
        }

        public Uri ActivationUri { get { return null; } }
    }
}
