using GrapeCity.Installers.WijmoInstaller.Containers;
using GrapeCity.Installers.WijmoInstaller.Controls;
using GrapeCity.Installers.WijmoInstaller.Operations;
using GrapeCity.Installers.WijmoInstaller.Variables;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace GrapeCity.Installers.WijmoInstaller.Pages
{
    /// <summary>
    /// Shows a ProgressControl and runs its steps off the UI thread, each only after the one before
    /// it succeeded; serves the installation and the uninstallation page.
    /// </summary>
    internal static class ProgressRunner
    {
        internal static void Run(ContentControl host, Button closeBtn, params Action<ProgressControl>[] steps)
        {
            ProgressControl progress = new ProgressControl();
            host.Content = progress;
            // Each backup folder is renamed and created once, and each chosen zip extracted once.
            progress.prdprgrsbr.Maximum = Math.Max(1, Globals.DelDirs.Count * 2 + Globals.ProductXml.Root.Descendants("Zip").Count());
            int step = 0;

            void Advance(object sender, EventArgs e)
            {
                progress.Dispatcher.Invoke(() =>
                {
                    progress.prdprgrsbr.Value++;
                    progress.PgrLbl.Content = (int)(100 * progress.prdprgrsbr.Value / progress.prdprgrsbr.Maximum) + "%";
                });
            }
            progress.DirDeleted += Advance;
            progress.DirRenamed += Advance;
            progress.DirCreated += Advance;
            progress.FileUnZipped += Advance;
            progress.StateChanged += (sender, e) => progress.Dispatcher.Invoke(() => progress.prgrsstext.Text = ((InstallerStateChangedArg)e).InstallerMessage);
            progress.InstallCompleted += (sender, e) =>
            {
                bool result = ((InstallerCompletedArg)e).InstallerResult;
                if (result && ++step < steps.Length)
                {
                    steps[step](progress);
                    return;
                }
                progress.Dispatcher.Invoke(() =>
                {
                    progress.checkpath.Visibility = result ? Visibility.Visible : Visibility.Collapsed;
                    progress.InstallError.Visibility = result ? Visibility.Collapsed : Visibility.Visible;
                    progress.SuccessDownloadLabel.Content = GlobalOps.GetResourceString(result ? "OperationSucceeded" : "OperationFailed");
                    GlobalOps.WriteLog();
                    closeBtn.Visibility = Visibility.Visible;
                });
            };
            // A thread of its own, so that an exception reaches App's unhandled-exception handler.
            new Thread(() => steps[0](progress)).Start();
        }
    }
}
