/*
 * Offers uninstall or repair of the installed version, recording the choice in
 * Globals.InstallationMode before the work is handed to ProgressRunner. Repair passes two steps,
 * so Install runs only after UnInstall reports success.
 */
using GrapeCity.Installers.WijmoInstaller.Enums;
using GrapeCity.Installers.WijmoInstaller.Operations;
using GrapeCity.Installers.WijmoInstaller.Variables;
using System.Windows;
using System.Windows.Controls;

namespace GrapeCity.Installers.WijmoInstaller.Pages
{
    /// <summary>
    /// Interaction logic for UnInstallationPage.xaml
    /// </summary>
    public partial class UnInstallationPage : Page
    {
        public UnInstallationPage()
        {
            InitializeComponent();
            // Only the version is shown here, not the install state.
            InstalledVersionText.Text = GlobalOps.GetResourceString("InstalledVersion") + " " + Misc.SetUnknown(Globals.Version);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            GraphicOps.AnimateSize(260, 520);
        }

        private void UninstallBtn_Click(object sender, RoutedEventArgs e)
        {
            // The mode is set before any step starts.
            Globals.InstallationMode = InstallMode.UNINSTALL;
            ChoicePanel.Visibility = Visibility.Collapsed;
            ProgressRunner.Run(ProgressHost, CloseBtn, progress => progress.UnInstall());
        }

        /// <summary>
        /// A repair uninstalls, then installs again when the uninstall succeeded.
        /// </summary>
        private void RepairBtn_Click(object sender, RoutedEventArgs e)
        {
            Globals.InstallationMode = InstallMode.REPAIR;
            ChoicePanel.Visibility = Visibility.Collapsed;
            // When UnInstall fails, ProgressRunner shows the failure without running Install.
            ProgressRunner.Run(ProgressHost, CloseBtn, progress => progress.UnInstall(), progress => progress.Install());
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
