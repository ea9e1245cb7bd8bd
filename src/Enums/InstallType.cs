/*
 * Five installation states, with underlying values from OlderVersion 0 to NotInstalled 4.
 */
namespace GrapeCity.Installers.WijmoInstaller.Enums
{
    enum InstallType
    {
        OlderVersion,
        FullSameVersion,
        EvalSameVersion,
        NewVersion,
        NotInstalled
    }
}
