namespace GrapeCity.Installers.WijmoInstaller.Containers
{
    /// <summary>
    /// Holds the details of the common MSI package.
    /// </summary>
    internal class CommonMsi
    {
        internal string Source { get; set; }
        internal string Destination { get; set; }
        /// <summary>
        /// When true, the shared package is run with logging to the path in Log.
        /// </summary>
        internal bool InstallLogger { get; set; }
        internal string Log { get; set; }
        internal string PID { get; set; }
        /// <summary>
        /// Set once the package source has been fetched, so it is not fetched again.
        /// </summary>
        internal bool Downloaded { get; set; }
    }
}
