// Stand-in for ClickOnce's System.Deployment.Application (System.Deployment.dll), which Mono does
// not have. There is no deployment server here: the program never runs as a network deployment,
// so IsNetworkDeployed is false and CurrentDeployment refuses, as ClickOnce does for a program
// started from its own folder. Only the members ModelBuilder.Program calls are here.
using System;

namespace System.Deployment.Application
{
    public sealed class ApplicationDeployment
    {
        private ApplicationDeployment()
        {
        }

        public static bool IsNetworkDeployed
        {
            get { return false; }
        }

        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidDeploymentException("Application identity is not set."); }
        }

        public UpdateCheckInfo CheckForDetailedUpdate()
        {
            throw new InvalidOperationException("The application is not network deployed.");
        }

        public bool Update()
        {
            throw new InvalidOperationException("The application is not network deployed.");
        }
    }

    public class UpdateCheckInfo
    {
        public bool UpdateAvailable { get; private set; }
        public bool IsUpdateRequired { get; private set; }
        public Version MinimumRequiredVersion { get; private set; }
    }

    public class DeploymentException : SystemException
    {
        public DeploymentException(string message) : base(message)
        {
        }
    }

    public class DeploymentDownloadException : DeploymentException
    {
        public DeploymentDownloadException(string message) : base(message)
        {
        }
    }

    public class InvalidDeploymentException : DeploymentException
    {
        public InvalidDeploymentException(string message) : base(message)
        {
        }
    }
}
