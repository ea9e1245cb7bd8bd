namespace GrapeCity.Installers.WijmoInstaller.Enums
{
    /// <summary>
    /// InstallUIMode deals with the UIModes.
    /// </summary>
    enum InstallUIMode
    {
        /// <summary>
        /// SILENT runs without showing the setup screens.
        /// </summary>
        UI,
        SILENT
    }
}
