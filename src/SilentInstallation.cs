/*
 * Runs one install or uninstall step on a ProgressControl with no UI, sending each state message
 * to the log. When the step completes, the log is saved and the application exits with code 0 on
 * success or 1 on failure.
 */
using GrapeCity.Installers.WijmoInstaller.Containers;
using GrapeCity.Installers.WijmoInstaller.Controls;
using GrapeCity.Installers.WijmoInstaller.Operations;
using System;
using System.Windows;

namespace GrapeCity.Installers.WijmoInstaller
{
    /// <summary>
    /// Runs an install or uninstall with no window (the -s switch); the exit code tells the result.
    /// </summary>
    internal class SilentInstallation
    {
        internal void Install()
        {
            Run(progress => progress.Install());
        }

        internal void UnInstall()
        {
            Run(progress => progress.UnInstall());
        }

        private void Run(Action<ProgressControl> step)
        {
            ProgressControl progress = new ProgressControl();
            progress.StateChanged += (sender, e) => GlobalOps.AddToLog("State", ((InstallerStateChangedArg)e).InstallerMessage);
            progress.InstallCompleted += (sender, e) =>
            {
                GlobalOps.WriteLog();
                Application.Current.Shutdown(((InstallerCompletedArg)e).InstallerResult ? 0 : 1);
            };
            // Both handlers are attached before the step is started on the calling thread, so
            // neither a state message nor the completion is missed.
            step(progress);
        }
    }
}
