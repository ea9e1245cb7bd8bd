using System;

namespace GrapeCity.Installers.WijmoInstaller.Containers
{
    #region event containers

    /// <summary>
    /// Container that gets populated when download has been progressed in the download operations.
    /// </summary>
    public class DownloadProgressArg : EventArgs
    {
        /// <summary>
        /// Progress is carried as text, so consumers show it as given.
        /// </summary>
        public string DownloadProgress { get; set; }
        public string Destination { get; set; }
    }

    /// <summary>
    /// Container that gets populated when download has been completed in the download operations.
    /// </summary>
    public class DownloadCompletedArg : EventArgs
    {
        public bool DownloadResult { get; set; }
    }

    /// <summary>
    /// Container that gets populated when state has been changed in the Install operations.
    /// </summary>
    public class InstallerStateChangedArg : EventArgs
    {
        /// <summary>
        /// The message is already localised through the resource strings before being raised.
        /// </summary>
        public string InstallerMessage { get; set; }
    }

    /// <summary>
    /// Container that gets populated when installation has been completed in the Install operations.
    /// </summary>
    public class InstallerCompletedArg : EventArgs
    {
        /// <summary>
        /// False means some step failed; the kit may be left with restored backups.
        /// </summary>
        public bool InstallerResult { get; set; }
    }

    /// <summary>
    /// Container that gets populated when serial key is copied to clipboard.
    /// </summary>
    public class SerialArgs : EventArgs
    {
        public string Serial { get; set; }
    }
    #endregion event containers
}
