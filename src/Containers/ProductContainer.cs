using GrapeCity.Installers.WijmoInstaller.Variables;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GrapeCity.Installers.WijmoInstaller.Containers
{
    /// <summary>
    /// Its a container to store products and its associated containers which needs to be installed.
    /// </summary>
    internal class ProductContainer
    {
        /// <summary>
        /// PrdName is the Name of the product
        /// </summary>
        internal string PrdName { get; set; }
        /// <summary>
        /// InstallComplete is True, If Installation has been completed
        /// </summary>
        internal bool InstallComplete { get; set; }
        /// <summary>
        /// ZipContainers are the ZipContainers that will be installed.
        /// </summary>
        internal List<ZipContainer> ZipContainers { get; set; }
        /// <summary>
        /// To Be Installed is True, If this Product needs to be installed
        /// </summary>
        internal bool ToBeInstalled { get; set; }
        /// <summary>
        /// Uninstall String to Install and Uninstall Err registry
        /// </summary>
        internal string UninstallString { get; set; }
        /// <summary>
        /// ErrorInstalled is True, If there is any error During Installation.
        /// </summary>
        internal bool ErrorInstalled { get; set; }
        /// <summary>
        /// Ismsi is False, If the type of download files were not MSI or Exe.
        /// </summary>
        internal bool Ismsi { get; set; }
        /// <summary>
        /// ErrorDownloaded is True, If there is any error while downloading the resources.
        /// </summary>
        internal bool ErrorDownloaded { get; set; }
    }

    #region ZipContainer
    /// <summary>
    /// ZipContainer is a Container that holds files that should be extracted to its respective path.
    /// </summary>
    internal class ZipContainer
    {
        /// <summary>
        /// ZipName is the name of the zip file that should be extracted.
        /// </summary>
        internal string ZipName { get; set; }
        /// <summary>
        /// ExtractPath is the path where the ZipName should be extracted.
        /// </summary>
        internal string ExtractPath { get; set; }
        /// <summary>
        /// Completed is set to true, if the files were extracted.
        /// </summary>
        internal bool Completed { get; set; }
        /// <summary>
        /// Error is set to true if any error occurs while extracting the file.
        /// </summary>
        internal bool Error { get; set; }
        /// <summary>
        /// When true, extracted files replace existing ones at ExtractPath.
        /// </summary>
        internal bool Overwrite { get; set; }
        /// <summary>
        /// DownloadLoc is a string that tells the location from where the file has to be downloaded
        /// </summary>
        internal string DownloadLoc { get; set; }
    }
   
    #endregion ZipContainer
}
