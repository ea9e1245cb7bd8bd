using System;

namespace GrapeCity.Installers.WijmoInstaller.Containers
{
    /// <summary>
    /// Used to populate all the Directories that should be deleted
    /// </summary>
    internal class DeletableDir
    {
        internal string SourceDir { get; set; }
        internal string DestDir { get; set; }
        internal string Type { get; set; }
        /// <summary>
        /// When true, the folder is recreated after the move or delete.
        /// </summary>
        internal bool Create { get; set; }
    }
}
