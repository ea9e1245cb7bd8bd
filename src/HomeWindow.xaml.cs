/*
 * Main installer window: it applies the shared Window style as the default, stops Backspace from
 * navigating back, fades out the splash screen and opens the first page. That page is chosen by
 * the no-internet flag first and then by Globals.InstallationMode, and a left-button press
 * anywhere on the window drags it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Media.Animation;
using GrapeCity.Installers.WijmoInstaller.Variables;
using GrapeCity.Installers.WijmoInstaller.Enums;
using GrapeCity.Installers.WijmoInstaller.Properties;
using GrapeCity.Installers.WijmoInstaller.Pages;

namespace GrapeCity.Installers.WijmoInstaller
{
    public partial class HomeWindow : NavigationWindow
    {
        public HomeWindow(bool noInternet = false)
        {
            this.InitializeComponent();

            // Insert code required on object creation below this point.
            
            FrameworkElement.StyleProperty.OverrideMetadata(typeof(Window), new FrameworkPropertyMetadata { DefaultValue = this.FindResource(typeof(Window)) });
            //Disabling keyboard back-space key from going to previous page
            foreach (System.Windows.Input.InputGesture item in System.Windows.Input.NavigationCommands.BrowseBack.InputGestures)
            {
                // Backspace is matched by its display string, so other back gestures stay bound.
                if (item is System.Windows.Input.KeyGesture && (item as System.Windows.Input.KeyGesture).DisplayString.Equals("Backspace"))
                {
                    System.Windows.Input.NavigationCommands.BrowseBack.InputGestures.Remove(item);
                    // Leaving right after the removal keeps the foreach from stepping on through a
                    // collection it has just changed.
                    break;
                }
            }
            // Globals.Splash must already be set or this call fails, and the splash fades out over
            // one second.
            Globals.Splash.Close(new TimeSpan(0, 0, 1));
            if (noInternet)
            {
                InternetErrorInfoPage ip = new InternetErrorInfoPage();
                NavigationService.Navigate(ip);
                return;
            }
            switch (Globals.InstallationMode)
            {
                case InstallMode.INSTALL:
                    InstallationPage ipage = new InstallationPage();
                    NavigationService.Navigate(ipage);
                    break;
                // Every mode other than INSTALL, such as MODIFY, opens the uninstallation page.
                default:
                    UnInstallationPage uipage = new UnInstallationPage();
                    NavigationService.Navigate(uipage);
                    break;
            }
        }

        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
                try
                {
                    // DragMove throws when the left button is no longer down, and the exception is
                    // ignored so a quick click does nothing.
                    DragMove();
                }
                catch { }
        }
    }
}
