/*
 * Shown when the catalogue can't be reached. It takes a proxy address and credentials, stores them
 * in Globals for every later web request, and retries the startup checks. On any failure the user
 * stays on the page to try again; on success it moves to the install or uninstall page according
 * to Globals.InstallationMode.
 */
using GrapeCity.Installers.WijmoInstaller.Enums;
using GrapeCity.Installers.WijmoInstaller.Operations;
using GrapeCity.Installers.WijmoInstaller.Variables;
using System.Windows;
using System.Windows.Controls;

namespace GrapeCity.Installers.WijmoInstaller.Pages
{
    /// <summary>
    /// Interaction logic for InternetErrorInfoPage.xaml
    /// </summary>
    public partial class InternetErrorInfoPage : Page
    {
        public InternetErrorInfoPage()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            GraphicOps.AnimateSize(400, 520);
        }

        /// <summary>
        /// Runs App's catalogue steps again, in App's order, through the proxy given.
        /// </summary>
        private void RetryBtn_Click(object sender, RoutedEventArgs e)
        {
            // An empty box clears the proxy, because CreateWebClient uses only a non-empty
            // ProxyUri.
            Globals.ProxyUri = ProxyAddressBox.Text.Trim();
            Globals.DomainUser = ProxyUserBox.Text;
            // The password comes from the box's Tag, and a Tag that isn't a string gives null.
            Globals.DomainUserPassword = ProxyPassword.Tag as string;
            // The catalogue is fetched only once its link answers.
            if (!GlobalOps.CheckIfOnInternet(Globals.ProductsXmlLink) || !GlobalOps.GetProductXml())
                return;
            Globals.Licensed = LicenseOperations.CheckIfLicensed();
            if (!GlobalOps.CheckProductLinks())
                return;
            LicenseOperations.GetAuthorizationNumber();
            // This check must follow GetProductXml because it compares against the catalogue
            // version.
            RegistryOps.CheckIfInstalled();
            if (Globals.InstallationMode == InstallMode.INSTALL)
                NavigationService.Navigate(new InstallationPage());
            else
                NavigationService.Navigate(new UnInstallationPage());
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
