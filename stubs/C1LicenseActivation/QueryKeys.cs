// Stand-in for the maker's licence-activation assembly, which can't be had here. Like a licence
// service that refuses, it reports no installed keys, every time: it reads no key from any file,
// setting or variable, so the installer always runs unlicensed with it.
namespace C1LicenseActivation
{
    public static class QueryKeys
    {
        public static string[] GetInstalledKeys()
        {
            return new string[0];
        }
    }
}
