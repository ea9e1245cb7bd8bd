namespace GrapeCity.Installers.WijmoInstaller.Enums
{
    /// <summary>
    /// InstallMode tells the current mode 
    /// </summary>
    enum InstallMode
    {
        /// <summary>
        /// INSTALL is the only mode that copies the uninstaller; UNINSTALL alone removes sample and
        /// program folders.
        /// </summary>
        INSTALL,
        UNINSTALL,
        REPAIR,
        MODIFY
    }
}
