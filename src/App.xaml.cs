using GrapeCity.Installers.WijmoInstaller.Enums;
using GrapeCity.Installers.WijmoInstaller.Operations;
using GrapeCity.Installers.WijmoInstaller.Variables;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using System.Windows;
using System.Xml.Linq;

namespace GrapeCity.Installers.WijmoInstaller
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Kept in a static field so the named mutex stays owned for as long as this process runs.
        /// </summary>
        static System.Threading.Mutex _mutex = null;
        private const string MutexName = "WijmoOnlyOneInstanceAllowed";

        //This is the startup function which calls the HomeWindow if the argument is empty else it checks the arguments and calls the required methods. 
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            //Register unhandled exception handler to write all exceptions in log and then close the process
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            bool createdNew;
            // Asks for ownership at creation. createdNew is false when another process already
            // holds a mutex with this name.
            _mutex = new System.Threading.Mutex(true, MutexName, out createdNew);
            
            //If there are one instance of the products running then it opens "AnotherInstanceWindow"
            if (!createdNew)
            {
                //app is already running! Exiting the application  
                AnotherInstanceWindow anotherInstanceWindow = new AnotherInstanceWindow();
                // ShowDialog blocks until the window closes, and only then does the process exit
                // with code 0.
                anotherInstanceWindow.ShowDialog();
                System.Environment.Exit(0);
            }
            else
            {
                //add the root log  element
                Globals.LogDocument.Add(new XElement("Logs"));
                // Everything below needs administrator rights. A copy without them only relaunches
                // itself elevated and shuts down.
                if (IsElevated())
                {
                    // The app is running as administrator,
                    // So it is not required to restart the app
                    GlobalOps.AddToLog("Assembly Running as admin", "true");

                    //Process the arguments received
                    ReadArgs(e.Args);

                    // This runs after ReadArgs, so a link given with -l takes priority over the
                    // built-in products.xml link.
                    if (string.IsNullOrEmpty(Globals.ProductsXmlLink))
                    {
                        Globals.ProductsXmlLink = GlobalOps.GetResourceString("ProdXmlLink");
                    }

                    //This sets the splash screen , given if there is no -s command
                    //Splash screen will be shown when the app is installing or uninstalling
                    if (Globals.InstallationUI == InstallUIMode.UI)
                    {
                        // Show(false) keeps the splash open until code closes it, rather than
                        // fading it when the first window loads.
                        Globals.Splash = new System.Windows.SplashScreen("WijmoSplash.png");
                        Globals.Splash.Show(false);
                    }

                    //If the user is not online, it will show the home window with an error message
                    if (!GlobalOps.CheckIfOnInternet(Globals.ProductsXmlLink))
                    {
                        // In silent mode a failed check writes the log and ends the program with
                        // exit code 1.
                        if (Globals.InstallationUI == InstallUIMode.UI)
                        {
                            HomeWindow errorWindow = new HomeWindow(true);
                            errorWindow.Show();
                        }
                        else { GlobalOps.WriteLog(); Shutdown(1); }
                        return;
                    }

                    // It is necessary to get the latest products.xml file,
                    // So if the file is unable to download ,it prompt an error 
                    if (!GlobalOps.GetProductXml())
                    {
                        if (Globals.InstallationUI == InstallUIMode.UI)
                        {
                            HomeWindow errorWindow = new HomeWindow(true);
                            errorWindow.Show();
                        }
                        else { GlobalOps.WriteLog(); Shutdown(1); }
                        return;
                    }

                    // Check if the license file is present to determine if the user is licensed or not
                    Globals.Licensed = LicenseOperations.CheckIfLicensed();

                    //Check the link for each products present in the products.xml file
                    if (!GlobalOps.CheckProductLinks())
                    {
                        if (Globals.InstallationUI == InstallUIMode.UI)
                        {
                            HomeWindow errorWindow = new HomeWindow(true);
                            errorWindow.Show();
                        }
                        else { GlobalOps.WriteLog(); Shutdown(1); }
                        return;
                    }

                    // Get the number used to check the authorization of the user with Wijmo
                    LicenseOperations.GetAuthorizationNumber();

                    // Check if any instance of the product is installed
                    RegistryOps.CheckIfInstalled();

                    // Logs true only when the registry check found no installed product.
                    GlobalOps.AddToLog("Wijmo Can Be installed", (!Globals.IsInstalled).ToString());

                    if (Globals.InstallationUI == InstallUIMode.UI)
                    {
                        //UI, HomeWindow will be opened with the required options and buttons to Install UnInstall
                        HomeWindow homeWindow = new HomeWindow(false);
                        homeWindow.Show();
                    }
                    else
                    {
                        SilentInstallation silentInstallation = new SilentInstallation();
                        // Any mode other than INSTALL, which -u sets, takes the uninstall path.
                        if (Globals.InstallationMode == InstallMode.INSTALL)
                            silentInstallation.Install();
                        else
                            silentInstallation.UnInstall();
                    }

                }
                else
                {
                    // Restart the app as adminstrator
                    // Get Path of the executing assembly
                    string filepath = Assembly.GetExecutingAssembly().Location;
                    //Get arguments passed to the app, each quoted, without the program's own path
                    string arguments = string.Join(" ", Array.ConvertAll(e.Args, arg => "\"" + arg + "\""));
                    // Create a process to rerun the app as adminstrator
                    ProcessStartInfo proc = new ProcessStartInfo(filepath, arguments);
                    // The runas verb only works through the shell, so UseShellExecute must be
                    // true. If the user declines the elevation prompt, Start throws, and that is
                    // logged below.
                    proc.UseShellExecute = true;
                    proc.Verb = "runas";
                    Process p = new Process();
                    p.EnableRaisingEvents = true;
                    p.StartInfo = proc;
                    // The elevated copy must create the mutex anew, so this process gives it up first.
                    _mutex.ReleaseMutex();
                    _mutex.Close();
                    try
                    {
                        //Start the process
                        p.Start();
                    }
                    catch (Exception ex)
                    {
                        GlobalOps.AddToLog(GlobalOps.GetResourceString("RestartAdminFailLog"), "");
                        GlobalOps.AddToLog(GlobalOps.GetResourceString("ErrorLog"), ex.Message);
                    }
                    //Exit the current assembly which is not in admin mode
                    Application.Current.Shutdown();
                }
            }
        }

        //This method will be called when an exception occurs and will write the log 
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;
            GlobalOps.AddToLog(GlobalOps.GetResourceString("ErrorLog"), ex.Message);
            GlobalOps.AddToLog(GlobalOps.GetResourceString("InnerExceptionLog"), ex.InnerException != null ? ex.InnerException.Message : "");
            GlobalOps.AddToLog(GlobalOps.GetResourceString("StackTraceLog"), ex.StackTrace);

            // The log is written before Kill, because Kill ends the process at once and nothing
            // after it runs.
            GlobalOps.WriteLog();
            Process.GetCurrentProcess().Kill();
        }

        //This checks if the app is running as elevated mode in windows 
        private bool IsElevated()
        {
            // True only when the current token holds the Administrator role. Under UAC, an
            // administrator running without elevation gets false.
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }

        //This read the arguments and sets the required variables as per the argument given
        private void ReadArgs(string[] args)
        {
            // Switches are matched by prefix, so "-silent" counts as "-s". Every argument is
            // checked, and a later -l replaces an earlier one.
            foreach (string arg in args)
            {
                if (arg.StartsWith("-u"))
                {
                    Globals.InstallationMode = InstallMode.UNINSTALL;
                    GlobalOps.AddToLog(GlobalOps.GetResourceString("InstallModeLog"), "Uninstall/Modify/Repair");
                }

                if (arg.StartsWith("-s"))
                {
                    Globals.InstallationUI = InstallUIMode.SILENT;
                    GlobalOps.AddToLog(GlobalOps.GetResourceString("InstallUIModeLog"), "Uninstall/Modify/Repair");
                }

                if (arg.StartsWith("-d"))
                {
                    Globals.DisplayUnzipping = true;
                }


                if (arg.StartsWith("-l"))
                {
                    // The value follows the switch directly. For example, "-l path" gives " path"
                    // after Substring(2), which Trim turns into "path".
                    Globals.ProductsXmlLink = arg.Substring(2).Trim();
                    Globals.IsAlternateLink = true;
                    GlobalOps.AddToLog(GlobalOps.GetResourceString("ProdXmlLog"), Globals.ProductsXmlLink);
                }
            }
        }
    }
}
