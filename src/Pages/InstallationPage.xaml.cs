/*
 * Shows which Wijmo versions to install, the installed version and its state, and either the
 * machine's serials or an evaluation note. The tiles write straight into Globals.InstallWijmo3 and
 * InstallWijmo5, which UnZip reads later. Install hands the work to ProgressRunner as a single
 * Install step. Globals must already be filled by the catalogue, license and registry checks
 * before the page is built.
 */
using GrapeCity.Installers.WijmoInstaller.Containers;
using GrapeCity.Installers.WijmoInstaller.Controls;
using GrapeCity.Installers.WijmoInstaller.Enums;
using GrapeCity.Installers.WijmoInstaller.Operations;
using GrapeCity.Installers.WijmoInstaller.Variables;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GrapeCity.Installers.WijmoInstaller.Pages
{
    /// <summary>
    /// Interaction logic for InstallationPage.xaml
    /// </summary>
    public partial class InstallationPage : Page
    {
        public InstallationPage()
        {
            InitializeComponent();
            // Checking a tile raises TileChecked, which sets the same flag again.
            Wijmo3Tile.IsTileSelected = Globals.InstallWijmo3;
            Wijmo5Tile.IsTileSelected = Globals.InstallWijmo5;

            // The state line uses the resource string whose key is the InstallType name, such as
            // "OlderVersion".
            InstalledStateText.Text = GlobalOps.GetResourceString("InstalledVersion") + " " + Misc.SetUnknown(Globals.Version)
                + Environment.NewLine + GlobalOps.GetResourceString(Globals.InstallTp.ToString());
            if (Globals.Licensed)
            {
                // Each entry is "serial;product".
                foreach (string entry in Globals.MachineSerials)
                {
                    string[] parts = entry.Split(';');
                    // For example, "ABC;Wijmo" gives product "Wijmo" with serial "ABC". An entry
                    // without ';' throws here.
                    SerialKeyInfo info = new SerialKeyInfo(parts[1], Misc.GetValidTill(parts[0]), parts[0]);
                    // The handler copies the serial carried in the event's SerialArgs.
                    info.SerialCopied += (sender, e) => Clipboard.SetText(((SerialArgs)e).Serial);
                    SerialsPanel.Children.Add(info);
                }
            }
            else
            {
                SerialsPanel.Children.Add(new TextBlock { Text = GlobalOps.GetResourceString("EvaluationText") });
            }
            // A newer installed version is never replaced by this one.
            InstallBtn.IsEnabled = Globals.InstallTp != InstallType.NewVersion;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The window is resized by animation to fit this page.
            GraphicOps.AnimateSize(460, 640);
        }

        private void Wijmo3Tile_TileChecked(object sender, EventArgs e)
        {
            // The tile handlers are the only place this page changes the selection.
            Globals.InstallWijmo3 = true;
        }

        private void Wijmo3Tile_TileUnChecked(object sender, EventArgs e)
        {
            Globals.InstallWijmo3 = false;
        }

        private void Wijmo5Tile_TileChecked(object sender, EventArgs e)
        {
            Globals.InstallWijmo5 = true;
        }

        private void Wijmo5Tile_TileUnChecked(object sender, EventArgs e)
        {
            Globals.InstallWijmo5 = false;
        }

        private void InstallBtn_Click(object sender, RoutedEventArgs e)
        {
            // The choices are hidden so they can't change while the steps run.
            SelectionPanel.Visibility = Visibility.Collapsed;
            // There is one step, and ProgressRunner shows the outcome when InstallCompleted fires.
            ProgressRunner.Run(ProgressHost, CloseBtn, progress => progress.Install());
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
