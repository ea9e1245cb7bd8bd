/*
 * Runs the Control Panel install and uninstall as fixed chains of steps, and announces each step
 * first through StateChanged with a localized message from GlobalOps.GetResourceString. A step
 * that reports false ends the chain at once, and InstallationCompleted(false) then raises
 * InstallCompleted; reaching the end raises it with true. Install subscribes to notifications from
 * DirectoryOps and UnZip and re-raises them as DirDeleted, DirRenamed, DirCreated and
 * FileUnZipped, so a parent can follow all progress through this one object. A storyboard from the
 * control's own resources starts when the control is loaded.
 */
using GrapeCity.Installers.WijmoInstaller.Containers;
using GrapeCity.Installers.WijmoInstaller.Enums;
using GrapeCity.Installers.WijmoInstaller.Operations;
using GrapeCity.Installers.WijmoInstaller.Variables;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace GrapeCity.Installers.WijmoInstaller.Controls
{
    /// <summary>
    /// Interaction logic for ProgressControl.xaml
    /// </summary>
    public partial class ProgressControl : UserControl
    {
        /// <summary>
        /// Fires when the state of the installation has been changed.
        /// </summary>
        internal event StateChangedEventHandler StateChanged;

        /// <summary>
        /// Fires when the all installation needs to be terminated.
        /// </summary>
        internal event InstallCompletedEventHandler InstallCompleted;

        /// <summary>
        /// Fires when the unnecesssary directories have been deleted.
        /// </summary>
        internal event DirDeleteCompletedEventHandler DirDeleted;

        /// <summary>
        /// Fires when the directories are renamed for backup.
        /// </summary>
        internal event DirRenamedCompletedEventHandler DirRenamed;

        /// <summary>
        /// Fires when the folders have been created
        /// </summary>
        internal event DirCreatedCompletedEventHandler DirCreated;

        /// <summary>
        /// Fires when the files were unzipped.
        /// </summary>
        internal event UnZipCompletedEventHandler FileUnZipped;

        #region constructor

        public ProgressControl()
        {
            InitializeComponent();
            // Loaded can fire more than once in WPF, for example when the control is removed and
            // added again, and each time it starts the storyboard again.
            Loaded += ProgressControl_Loaded;
        }
        #endregion constructor

        #region event

        private void ProgressControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The key is looked up in this control's own Resources, and the cast requires that
            // entry to be a Storyboard.
            Storyboard storyBoard = (Storyboard)Resources["ProgressStoryboard"];
            storyBoard.Begin();
        }

        #endregion event
        #region method

        /// <summary>
        /// UnInstalling the ControPanel
        /// </summary>
        internal void UnInstall()
        {

            // The checked steps run strictly in this order: delete backups, rename folders,
            // uninstall the common MSI, remove the uninstall registry entry, delete backups again.
            // The first false result reports failure and skips every later step, including the
            // file clean-up below.
            OnStateChanged(new InstallerStateChangedArg { InstallerMessage = GlobalOps.GetResourceString("BackupDirDelete") });
            if (!DirectoryOps.DeleteBackUpDirs())
            {
                InstallationCompleted(false); return;
            }
            OnStateChanged(new InstallerStateChangedArg { InstallerMessage = GlobalOps.GetResourceString("BackingUpDirs") });
            if (!DirectoryOps.RenameFolders())
            {
                // Renaming is the one failing step followed by RevertRenamedFolders before the
                // failure is reported.
                DirectoryOps.RevertRenamedFolders(); InstallationCompleted(false); return;
            }
            OnStateChanged(new InstallerStateChangedArg { InstallerMessage = GlobalOps.GetResourceString("UninstallCommonString") });
            if (!GlobalOps.UninstallCommonMsi())
            {
                InstallationCompleted(false); return;
            }

            OnStateChanged(new InstallerStateChangedArg { InstallerMessage = GlobalOps.GetResourceString("RemoveUninstallRegistry") });
            if (!RegistryOps.RemoveUninstallRegistry())
            {
                InstallationCompleted(false); return;
            }

            // This is the same delete as the first step, now run after the MSI and registry steps
            // have succeeded; a failure here still reports the whole uninstall as failed.
            OnStateChanged(new InstallerStateChangedArg { InstallerMessage = GlobalOps.GetResourceString("BackupDirDelete") });
            if (!DirectoryOps.DeleteBackUpDirs())
            {
                InstallationCompleted(false); return;
            }

            // From here on no result is checked: the control panel entry, TouchVS, the
            // IntelliSense updates and the clean-up run, and the method goes on to report success.
            RegistryOps.MakeBaseControlPanelEntry(true);
            Misc.TouchVS();

            //update intellisense 
            RegistryOps.UpdateJsIntelliSense(System.IO.Path.Combine(Misc.GetPgmFiles(), "VelteNor", "Wijmo", "Wijmo5", "Intellisense", "wijmo.intellisense.js"), "11.0", false);
            // This call and the ones just above and below pass the same script path, under the
            // folder Misc.GetPgmFiles returns, once for each of the version strings 11.0, 12.0 and
            // 14.0. The last argument is false here and true in Install.
            RegistryOps.UpdateJsIntelliSense(System.IO.Path.Combine(Misc.GetPgmFiles(), "VelteNor", "Wijmo", "Wijmo5", "Intellisense", "wijmo.intellisense.js"), "12.0", false);
            RegistryOps.UpdateJsIntelliSense(System.IO.Path.Combine(Misc.GetPgmFiles(), "VelteNor", "Wijmo", "Wijmo5", "Intellisense", "wijmo.intellisense.js"), "14.0", false);

            // The text is parsed with the invariant culture so that a dot is read as the decimal
            // separator under any locale. For example, "6.1" parses to 6.1 and the desktop
            // shortcut is deleted, while "6.0" is not greater than 6.0 and the shortcut stays.
            if (double.Parse(Misc.GetWindowsVersion(), System.Globalization.CultureInfo.InvariantCulture) > 6.0)
            {
                try
                {
                    // File.Delete does not throw for a missing file, and any other error is
                    // swallowed so the uninstall still completes.
                    System.IO.File.Delete(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "VelteNor Wijmo.lnk"));
                }
                catch
                {
                }
            }

            // Folder clean-up runs only in UNINSTALL mode; in any other mode these sample, program
            // and shortcut folders are kept.
            if (Globals.InstallationMode == InstallMode.UNINSTALL)
            {
                try
                {
                    // Each delete has its own empty catch, so a missing or locked folder skips
                    // only that one step. The steps come in pairs: remove the Wijmo subfolder
                    // recursively, then remove its parent only if no file is left anywhere beneath
                    // it.
                    System.IO.Directory.Delete(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "VelteNor Samples", "Wijmo"), true);
                }
                catch { }

                try
                {
                    string compath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "VelteNor Samples");
                    // GetFiles counts files in all subdirectories, so a parent that holds only
                    // empty folders counts 0 and is deleted with that empty subtree; one file
                    // anywhere keeps it. A missing folder makes GetFiles throw, and the catch
                    // absorbs that.
                    if (System.IO.Directory.GetFiles(compath, "*.*", System.IO.SearchOption.AllDirectories).Length == 0)
                    {
                        System.IO.Directory.Delete(compath, true);
                    }
                }
                catch { }

                try
                {
                    // Second pair: the Wijmo folder under the program folder, then its VelteNor
                    // parent when it is empty.
                    System.IO.Directory.Delete(System.IO.Path.Combine(Misc.GetPgmFiles(), "VelteNor", "Wijmo"), true);
                }
                catch { }
                try
                {
                    string compath = System.IO.Path.Combine(Misc.GetPgmFiles(), "VelteNor");
                    if (System.IO.Directory.GetFiles(compath, "*.*", System.IO.SearchOption.AllDirectories).Length == 0)
                    {
                        System.IO.Directory.Delete(compath, true);
                    }
                }
                catch { }
                try
                {
                    // Third pair: the Wijmo folder under the path from Misc.GetC1ShortCutMenuPath,
                    // then that path itself when it holds no files.
                    System.IO.Directory.Delete(System.IO.Path.Combine(Misc.GetC1ShortCutMenuPath(), "Wijmo"), true);

                }
                catch { }
                try
                {
                    string compath = Misc.GetC1ShortCutMenuPath();
                    if (System.IO.Directory.GetFiles(compath, "*.*", System.IO.SearchOption.AllDirectories).Length == 0)
                    {
                        System.IO.Directory.Delete(compath, true);
                    }
                }
                catch { }
            }

            // This line is reached whether the clean-up ran or was skipped, and errors swallowed
            // above do not change the result.
            InstallationCompleted(true);
        }
        /// <summary>
        /// Relays DirectoryOps.DirDeleted as this control's DirDeleted; the subscription is made in
        /// Install.
        /// </summary>
        private void DirectoryOps_DirDeleted(object sender, EventArgs e)
        {
            OnDirDeleted(EventArgs.Empty);
        }

        /// <summary>
        /// Starts the Installation of the Control Panel
        /// </summary>
        internal void Install()
        {
            //deleting backups
            OnStateChanged(new InstallerStateChangedArg { InstallerMessage = GlobalOps.GetResourceString("BackupDirDelete") });
            // The subscriptions are made before the first DirectoryOps call so that notifications
            // from the opening backup delete already reach this control's listeners.
            DirectoryOps.DirDeleted += new EventHandler(DirectoryOps_DirDeleted);
            DirectoryOps.DirRenamed += new EventHandler(DirectoryOps_DirRenamed);
            DirectoryOps.DirCreated += new EventHandler(DirectoryOps_DirCreated);
            if (!DirectoryOps.DeleteBackUpDirs()) { InstallationCompleted(false); return; }
            //renaming folders
            OnStateChanged(new InstallerStateChangedArg { InstallerMessage = GlobalOps.GetResourceString("BackingUpDirs") });
            // As in UnInstall, a failed rename is followed by RevertRenamedFolders before failure
            // is reported.
            if (!DirectoryOps.RenameFolders()) { DirectoryOps.RevertRenamedFolders(); InstallationCompleted(false); return; }
            //creating directories
            OnStateChanged(new InstallerStateChangedArg { InstallerMessage = GlobalOps.GetResourceString("DirRootCreate") });
            // Later failures at the root directories, registry, unzip or MSI steps report failure
            // without calling RevertRenamedFolders.
            if (!DirectoryOps.CreateRootDirectories()) { InstallationCompleted(false); return; }
            OnStateChanged(new InstallerStateChangedArg { InstallerMessage = GlobalOps.GetResourceString("RemoveUninstallRegistry") });
            
            if (!RegistryOps.RemoveUninstallRegistry()) { InstallationCompleted(false); return; }

            //unzipping  
            OnStateChanged(new InstallerStateChangedArg { InstallerMessage = GlobalOps.GetResourceString("UnZipping") });
            // The subscription is made just before UnZipFiles so that each completion it signals
            // is relayed as FileUnZipped.
            UnZip.UnZipCompleted += new EventHandler(UnZip_UnZipCompleted);
            if (!UnZip.UnZipFiles()) { InstallationCompleted(false); return; }
            OnStateChanged(new InstallerStateChangedArg { InstallerMessage = GlobalOps.GetResourceString("InstallCommonString") });
            if (!GlobalOps.InstallCommonMsi()) { InstallationCompleted(false); return; }


            OnStateChanged(new InstallerStateChangedArg { InstallerMessage = GlobalOps.GetResourceString("CtStCt") });
            // The sequence goes on after CreateShortCuts and MakeBaseControlPanelEntry(false)
            // without checking any result.
            ShortCutOps.CreateShortCuts();
            OnStateChanged(new InstallerStateChangedArg { InstallerMessage = GlobalOps.GetResourceString("MakingUninstlReg") });
            RegistryOps.MakeBaseControlPanelEntry(false);


            OnStateChanged(new InstallerStateChangedArg { InstallerMessage = GlobalOps.GetResourceString("BackupDirDelete") });
            // The backup delete runs a second time after the files, MSI and registry entry are in
            // place, and failing it fails the whole install.
            if (!DirectoryOps.DeleteBackUpDirs()) { InstallationCompleted(false); return; }

            //copying uninstaller
            OnStateChanged(new InstallerStateChangedArg { InstallerMessage = GlobalOps.GetResourceString("CopyExeStr") });
            // The CopyExeStr message is raised in every mode, but Misc.CopyExe runs only in
            // INSTALL mode.
            if (Globals.InstallationMode == InstallMode.INSTALL)
            {
                Misc.CopyExe();
            }

            Misc.TouchVS();

            //update intellisense
            RegistryOps.UpdateJsIntelliSense(System.IO.Path.Combine(Misc.GetPgmFiles(), "VelteNor", "Wijmo", "Wijmo5", "Intellisense", "wijmo.intellisense.js"), "11.0", true);
            // These are the same three version strings as in UnInstall, but with true instead of
            // false.
            RegistryOps.UpdateJsIntelliSense(System.IO.Path.Combine(Misc.GetPgmFiles(), "VelteNor", "Wijmo", "Wijmo5", "Intellisense", "wijmo.intellisense.js"), "12.0", true);
            RegistryOps.UpdateJsIntelliSense(System.IO.Path.Combine(Misc.GetPgmFiles(), "VelteNor", "Wijmo", "Wijmo5", "Intellisense", "wijmo.intellisense.js"), "14.0", true);

            InstallationCompleted(true);
        }
        private void UnZip_UnZipCompleted(object sender, EventArgs e)
        {
            OnFileUnZipped(EventArgs.Empty);
        }

        /// <summary>
        /// These relay handlers drop the original sender and arguments, so listeners always see
        /// this control as sender and EventArgs.Empty as arguments.
        /// </summary>
        private void DirectoryOps_DirCreated(object sender, EventArgs e)
        {
            OnDirCreated(EventArgs.Empty);
        }

        private void DirectoryOps_DirRenamed(object sender, EventArgs e)
        {
            OnDirRenamed(EventArgs.Empty);
        }

        /// <summary>
        /// Gets invoked when all the installation was completed(either succefully or unsuccessfully).
        /// </summary>
        /// <param name="result"></param>
        private void InstallationCompleted(bool result)
        {
            // Logs the outcome as the text True or False from bool.ToString, then raises
            // InstallCompleted. Each return path of Install and UnInstall calls this exactly once.
            GlobalOps.AddToLog("Installing", result.ToString(), null);
            OnInstallCompleted(new InstallerCompletedArg { InstallerResult = result });
        }
        #endregion method
        #region eventinvoker

        /// <summary>
        /// Each invoker skips raising the event when nothing is subscribed. The parameter type is
        /// EventArgs, so StateChanged handlers get an InstallerStateChangedArg and InstallCompleted
        /// handlers an InstallerCompletedArg, and they must cast to read the message or the result.
        /// </summary>
        protected virtual void OnStateChanged(EventArgs e)
        {
            if (StateChanged != null)
            {
                StateChanged(this, e);
            }
        }

        protected virtual void OnInstallCompleted(EventArgs e)
        {
            if (InstallCompleted != null)
            {
                InstallCompleted(this, e);
            }
        }

        protected virtual void OnDirDeleted(EventArgs e)
        {
            if (DirDeleted != null)
            {
                DirDeleted(this, e);
            }
        }

        protected virtual void OnDirRenamed(EventArgs e)
        {
            if (DirRenamed != null)
            {
                DirRenamed(this, e);
            }
        }

        protected virtual void OnDirCreated(EventArgs e)
        {
            if (DirCreated != null)
            {
                DirCreated(this, e);
            }
        }

        protected virtual void OnFileUnZipped(EventArgs e)
        {
            if (FileUnZipped != null)
            {
                FileUnZipped(this, e);
            }
        }
        #endregion eventinvoker
        #region delegate
        /// <summary>
        /// All six delegates share the (object, EventArgs) signature, so payload types travel typed
        /// as EventArgs.
        /// </summary>
        internal delegate void StateChangedEventHandler(object sender, EventArgs e);
        internal delegate void InstallCompletedEventHandler(object sender, EventArgs e);
        internal delegate void DirDeleteCompletedEventHandler(object sender, EventArgs e);
        internal delegate void DirRenamedCompletedEventHandler(object sender, EventArgs e);
        internal delegate void DirCreatedCompletedEventHandler(object sender, EventArgs e);
        internal delegate void UnZipCompletedEventHandler(object sender, EventArgs e);

        #endregion delegate
    }
}
