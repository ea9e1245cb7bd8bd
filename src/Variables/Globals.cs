/*
 * Holds installer state for the whole process as static members that pages and operations read and
 * write directly, so values set in one step, such as the temp folder or the deletable folder list,
 * are what later steps see.
 */
using GrapeCity.Installers.WijmoInstaller.Enums;
using GrapeCity.Installers.WijmoInstaller.Containers;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Windows;
using System;

namespace GrapeCity.Installers.WijmoInstaller.Variables
{
    static class Globals
    {
#region Helper Methods
        internal static SplashScreen Splash { get; set; }
#endregion
#region Network Connection
        internal static string ProxyUri { get; set; }
        internal static string DomainUser { get; set; }
        internal static string DomainUserPassword { get; set; }
#endregion
#region Installation/Uninstallation Info
        internal static XDocument LogDocument = new XDocument();
        internal static InstallType InstallTp { get; set; }
        /// <summary>
        /// Starts as INSTALL, HomeWindow picks its first page from it, and in MODIFY mode
        /// CreateRootDirectories only creates folders whose Create flag is set.
        /// </summary>
        internal static InstallMode InstallationMode = InstallMode.INSTALL;
        internal static InstallUIMode InstallationUI = InstallUIMode.UI;
        internal static bool DisplayUnzipping = false;
#endregion
#region Product
        internal static string ProductsXmlLink = "";
        internal static XDocument ProductXml = null;
#endregion
#region Pending and Processed Items
        internal static bool Licensed = false;
        internal static string Version = "";
        internal static bool IsInstalled = false;
        /// <summary>
        /// Empty until CreateTempDirectory succeeds and stores the new GUID-named folder.
        /// </summary>
        internal static string TempDir = "";
        internal static bool OperationsCompleted = false;
        internal static List<ZipContainer> Zips = new List<ZipContainer>();
        /// <summary>
        /// Filled from XML by PopulateDeletableDirs, then walked by the rename, revert, delete and
        /// create routines.
        /// </summary>
        internal static List<DeletableDir> DelDirs = new List<DeletableDir>();
#endregion
#region License Specific
        internal static List<string> MachineSerials = new List<string>();
        internal static string AuthorizationNumber = "";
#endregion
#region Alternate Link
        internal static bool IsAlternateLink = false;
#endregion
#region
        internal static bool InstallWijmo3 = true;
        /// <summary>
        /// CreateRootDirectories creates only entries of type "5", and only while this is true.
        /// </summary>
        internal static bool InstallWijmo5 = true;
#endregion
        internal static CommonMsi CommonMSI = new CommonMsi();
    }
}
