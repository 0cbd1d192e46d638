using System;
using System.Deployment.Application;
using System.Windows.Forms;

namespace ModelBuilder
{
    static class Program
    {
        /// <summary>
        /// Turns on the timing and event log of LogUtils.
        /// </summary>
        public static bool DebugMode = false;

        /// <summary>
        /// Plugin format the compiler builds: 1 uses CompilerResources, 2 uses CompilerResourcesV2.
        /// Save As sets it from the save dialog's FilterIndex, whose one filter is index 1.
        /// </summary>
        public static int OutputDLLVersion = 1;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            MainForm mainForm = new MainForm();
            mainForm.LoadBlankModel();
            Application.Run(mainForm);
        }

        /// <summary>
        /// Checks the deployment server for a newer version, installs it when the user agrees (or
        /// when it is required) and restarts. Each outcome is reported to the user.
        /// </summary>
        public static void InstallUpdateSyncWithInfo()
        {
            UpdateCheckInfo info = null;

            if (!ApplicationDeployment.IsNetworkDeployed)
            {
                MessageBox.Show("This application was not installed from a network deployment, so it cannot check for updates.", "Check for Updates", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            ApplicationDeployment ad = ApplicationDeployment.CurrentDeployment;

            try
            {
                info = ad.CheckForDetailedUpdate();
            }
            catch (DeploymentDownloadException dde)
            {
                MessageBox.Show("The new version of the application cannot be downloaded at this time. \n\nPlease check your network connection, or try again later. Error: " + dde.Message, "Check for Updates", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (InvalidDeploymentException ide)
            {
                MessageBox.Show("Cannot check for a new version of the application. The deployment is corrupt. Please redeploy the application and try again. Error: " + ide.Message, "Check for Updates", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (InvalidOperationException ioe)
            {
                MessageBox.Show("This application cannot be updated. It is likely not a ClickOnce application. Error: " + ioe.Message, "Check for Updates", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!info.UpdateAvailable)
            {
                MessageBox.Show("You are running the latest version of the application.", "Check for Updates", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            bool doUpdate = true;

            if (!info.IsUpdateRequired)
            {
                DialogResult dr = MessageBox.Show("An update is available. Would you like to update the application now?", "Update Available", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                doUpdate = dr == DialogResult.OK;
            }
            else
            {
                // A required update is installed without asking.
                MessageBox.Show("This application has detected a mandatory update from your current version to version " + info.MinimumRequiredVersion.ToString() + ". The application will now install the update and restart.", "Update Available", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            if (doUpdate)
            {
                try
                {
                    ad.Update();
                    MessageBox.Show("The application has been upgraded, and will now restart.", "Check for Updates", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Application.Restart();
                }
                catch (DeploymentDownloadException dde)
                {
                    MessageBox.Show("Cannot install the latest version of the application. \n\nPlease check your network connection, or try again later. Error: " + dde.Message, "Check for Updates", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
