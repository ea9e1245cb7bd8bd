/*
 * Static helpers the installer uses to inspect the machine and build folder paths: checking
 * serial-number format and turning a key into expiry text, reading the registry for OS version,
 * processor bitness, .NET Framework, Silverlight and Help Viewer, and resolving Program Files,
 * system, SDK and shortcut folders. Most detection methods return a string instead of a bool:
 * "true", "Installed", a version or a path when found, and an empty string otherwise, so callers
 * test them with string.IsNullOrEmpty. CheckIf64 drives path choice, switching GetPgmFiles,
 * GetSysFolder, GetIfSlv5 and the Help Viewer lookups to their Wow6432Node, SysWOW64 or x86
 * locations. GetDecodedBase maps token names to base folders, and CopyExe and TouchFile write to
 * disk and log success or failure through GlobalOps.AddToLog instead of throwing.
 */
using System;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.IO;
using System.Windows;

namespace GrapeCity.Installers.WijmoInstaller.Operations
{
    using System.Reflection;
    using WijmoInstaller.Variables;

    /// <summary>
    /// To hold miscellaneous functions
    /// </summary>
    public static class Misc
    {
        /// <summary>
        /// To check if the serial number is in correct format
        /// </summary>
        /// <param name="serialNum"></param>
        /// <returns></returns>
        internal static bool CheckIfSerialValid(string serialNum)
        {
            // IsMatch is not anchored, so the pattern may appear anywhere in the string and
            // surrounding characters do not stop a match. The shape is two alphanumerics, three
            // digits and two alphanumerics, then dash-separated groups of 2 alphanumerics, 6
            // digits, 2 alphanumerics and 7 alphanumerics. A null serialNum makes IsMatch throw
            // ArgumentNullException.
            if (!Regex.IsMatch(serialNum,
                    @"[A-Za-z0-9]{2}[0-9]{3}[A-Za-z0-9]{2}-[A-Za-z0-9]{2}-[0-9]{6}-[A-Za-z0-9]{2}-[A-Za-z0-9]{7}"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// To retrieve license expiry date from serial number
        /// </summary>
        internal static string GetValidTill(string key)
        {
            // Takes the first dash-separated group, trims it, then keeps the three characters
            // after the first two. For a first group "AB423XY" that gives "423": "4" is read as
            // the quarter and "23" as the year. A first group shorter than five characters makes
            // Substring throw ArgumentOutOfRangeException.
            var strkey = key.Split('-')[0].Trim().Substring(2, 3);
            var validTill = "20" + strkey.Substring(1, 2);       //The year till which the license is valid
            var lastQt = (strkey.Substring(0, 1));              //The quarter till which the license is valid
            // One year is added to the encoded year, so "423" gives "2023" plus one, returned as
            // "2024 Q4". If the two year characters are not digits, int.Parse throws
            // FormatException.
            return (int.Parse(validTill) + 1).ToString()+ " Q" + lastQt;
        }

        /// <summary>
        /// If the string is empty return Unknown(with localization)
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        internal static string SetUnknown(string val)
        {
            if (!string.IsNullOrWhiteSpace(val))
            {
                // Non-blank values are returned without their leading and trailing whitespace, so
                // "  abc " comes back as "abc".
                return val.Trim();
            }
            // Null, empty and whitespace-only inputs all give the Unknown text.
            return GlobalOps.GetResourceString("UNKN");
        }

        /// <summary>
        /// Checks if .Net 3.5 or .Net 4.0 or .Net 4.5 is installed
        /// </summary>
        /// <returns></returns>
        internal static string CheckAnyFrameworkInstalled()
        {
            var isFrameworkInstalled = "";
            // Each check scans the NDP registry key, and || stops at the first non-empty result,
            // so later scans are skipped once any version is found.
            if (!string.IsNullOrEmpty(CheckIfNET35Installed()) || !string.IsNullOrEmpty(CheckIfNET40Installed()) ||
                !string.IsNullOrEmpty(CheckIfNET45OrLaterInstalled()))
            {
                isFrameworkInstalled = "true";
            }
            return isFrameworkInstalled;
        }

        /// <summary>
        /// Checks if any of Visual Studio is installed
        /// </summary>
        /// <returns></returns>
        internal static string CheckAnyVSInstalled()
        {
            var isVSInstalled = "";
            // Each VSVersions property counts as present when it is non-empty; the first non-empty
            // one short-circuits the rest and the result is "true", otherwise an empty string.
            var vs = new VSVersions();
            if (!string.IsNullOrEmpty(vs.ISVS2K10) || !string.IsNullOrEmpty(vs.ISVS2K12) ||
                !string.IsNullOrEmpty(vs.ISVS2K13) || !string.IsNullOrEmpty(vs.ISVS2K15) ||
                !string.IsNullOrEmpty(vs.ISVS2012Express) ||
                !string.IsNullOrEmpty(vs.ISVS2013Express) || !string.IsNullOrEmpty(vs.ISVS2K17))
            {
                isVSInstalled = "true";
            }
            return isVSInstalled;
        }

        /// <summary>
        /// Checks if V2015 or above is installed
        /// </summary>
        /// <returns></returns>
        internal static string CheckIfVS2015OrAboveInstalled()
        {
            var vs = new VSVersions();
            // Only the 2015 and 2017 properties are looked at; if both are empty the result is an
            // empty string.
            if (string.IsNullOrEmpty(vs.ISVS2K15) && string.IsNullOrEmpty(vs.ISVS2K17))
                return string.Empty;
            return "true";
        }

        /// <summary>
        /// Checks if windows sdk exists
        /// </summary>
        /// <returns></returns>
        internal static string CheckIfWin10SDKExists()
        {
            var winSDKExists = "";
            // The folder sits under GetPgmFiles, so on a 64-bit machine it is looked for under
            // Program Files (x86). GetWin10SDKPath checks the same folder but returns the path
            // instead of "true".
            if (Directory.Exists(Path.Combine(GetPgmFiles(), $@"Microsoft SDKs\Windows Kits\10\ExtensionSDKs")))
            {
                winSDKExists = "true";
            }
            return winSDKExists;
        }

        /// <summary>
        /// Checks if OS is Windows 10
        /// </summary>
        /// <returns></returns>
        public static string CheckIfWindows10()
        {
            var isWin10 = "";
            // OpenRemoteBaseKey with an empty machine name opens HKEY_LOCAL_MACHINE on the local
            // machine; both keys are disposed by the using blocks.
            using (var keySearch = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, ""))
            using (var verKey = keySearch.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            {
                // The match is by prefix, so a name such as "Windows 10 Pro" counts, and names
                // starting "Windows Server 2012" or "Windows Server 2016" also give "true". If the
                // key or the ProductName value is missing, the ToString call throws
                // NullReferenceException.
                if (verKey.GetValue("ProductName").ToString().Trim().StartsWith("Windows 10") ||
                    verKey.GetValue("ProductName").ToString().Trim().StartsWith("Windows Server 2012") ||
                    verKey.GetValue("ProductName").ToString().Trim().StartsWith("Windows Server 2016"))
                {
                    isWin10 = "true";
                }
            }
            return isWin10;
        }

        /// <summary>
        /// Get path of Windows 10 sdk
        /// </summary>
        /// <returns></returns>
        internal static string GetWin10SDKPath()
        {
            var path = "";
            // Returns the folder only when it exists, otherwise an empty string, so the
            // "Win10SDKDir" token in GetDecodedBase resolves to "" on machines without it.
            var sdkdir = Path.Combine(GetPgmFiles(), $@"Microsoft SDKs\Windows Kits\10\ExtensionSDKs");
            if (Directory.Exists(sdkdir))
            {
                path = sdkdir;
            }
            return path;
        }

        /// <summary>
        /// Checks if machine is .Net 4.0
        /// </summary>
        /// <returns></returns>
        internal static bool IsNet4x()
        {
            var registryKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";
            // The key is opened read-only; a null result (no v4 Full key) leaves retVal false.
            var localKey = Registry.LocalMachine.OpenSubKey(registryKey, false);
            bool retVal = false;

            if (localKey != null)
            {
                // GetValue returns the "" default when a value is missing, and "as string" yields
                // null if the value is not a string type. A Version such as "4.8.04084" passes the
                // "4." prefix test; a missing InstallPath gives "", which passes the null check.
                string version = localKey.GetValue("Version", "") as string;
                string installPath = localKey.GetValue("InstallPath", "") as string;
                if (version != null && version.StartsWith("4.") && installPath != null)
                {
                    retVal = true;
                }
                localKey.Close();
            }
            // The result is logged as "True" or "False" through bool.ToString.
            GlobalOps.AddToLog("Is the machine 4.0", retVal.ToString());
            return retVal;
        }

        /// <summary>
        /// Check if the OS is 64 bit
        /// </summary>
        /// <returns></returns>
        public static bool CheckIf64()
        {
            bool is64 = false;
            // Bitness is judged from processor 0's Identifier text: any value not containing
            // "x86", such as "Intel64 Family 6 ...", counts as 64-bit. If the key is missing,
            // localKey is null and the GetValue call throws NullReferenceException.
            using (RegistryKey localKey = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0", false))
            {
                if (localKey.GetValue("Identifier").ToString().Contains("x86"))
                {
                    is64 = false;
                }
                else
                {
                    is64 = true;
                }
            }
            return is64;
        }

        /// <summary>
        /// Gets path of Silverlight 5 if it exists
        /// </summary>
        /// <returns></returns>
        public static string GetIfSlv5()
        {
            bool is64 = CheckIf64();
            string slVersion = "";
            string regkey;
            // On a 64-bit machine the Silverlight key is looked up under Wow6432Node, the 32-bit
            // registry view.
            if (is64)
            {
                regkey = @"SOFTWARE\Wow6432Node";
            }
            else
            {
                regkey = @"SOFTWARE";
            }

            regkey += @"\Microsoft\Microsoft SDKs\Silverlight\v5.0";

            RegistryKey localKey = Registry.LocalMachine.OpenSubKey(regkey, false);

            if (localKey != null)
            {
                try
                {
                    // A missing Version value makes GetValue return null and ToString throw; the
                    // catch turns that into "", which is also the result when the key itself is
                    // absent.
                    slVersion = localKey.GetValue("Version").ToString();
                }
                catch (Exception)
                {
                    slVersion = "";
                }
                localKey.Close();
            }
            return slVersion;
        }

        /// <summary>
        /// Checks if OS is Windows 8.1
        /// </summary>
        /// <returns></returns>
        public static string CheckIfWindow81()
        {
            var ifWin = "";
            using (var keySearch = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, ""))
            using (var verKey = keySearch.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            {
                // Matches only the exact text "6.3" and returns that text, not "true", when it
                // matches.
                if (verKey.GetValue("CurrentVersion").ToString() == "6.3")
                {
                    ifWin = "6.3";
                }
            }
            return ifWin;
        }

        /// <summary>
        /// Get Windows version of the OS
        /// </summary>
        /// <returns></returns>
        public static string GetWindowsVersion()
        {
            var winVal = "";
            using (var keySearch = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, ""))
            using (var verKey = keySearch.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            {
                // Returns the raw CurrentVersion text, such as "6.1"; GetC1ShortCutMenuPath
                // compares against it.
                winVal = verKey.GetValue("CurrentVersion").ToString();
            }
            return winVal;
        }

        /// <summary>
        /// Get common files path
        /// </summary>
        /// <returns></returns>
        public static string GetCommonFilesPath()
        {
            // Built on GetPgmFiles, so on a 64-bit machine this is the Common Files folder inside
            // Program Files (x86).
            return System.IO.Path.Combine(GetPgmFiles(), @"Common Files");
        }

        /// <summary>
        /// Get program files path
        /// </summary>
        /// <returns></returns>
        public static string GetPgmFiles()
        {
            // On 64-bit machines the ProgramFiles(x86) variable is used, otherwise ProgramFiles;
            // every path built from GetPgmFiles follows this choice.
            return CheckIf64() ? Environment.GetEnvironmentVariable("ProgramFiles(x86)") : Environment.GetEnvironmentVariable("ProgramFiles");
        }

        /// <summary>
        /// Gets path of Windows 8.1 sdk
        /// </summary>
        /// <returns></returns>
        public static string GetWin81XtensionsPath()
        {
            string path = "";
            var extdir = Path.Combine(GetPgmFiles(), $@"Microsoft SDKs\Windows\v8.1\ExtensionSDKs");
            // Returns the folder only if it exists, otherwise an empty string; GetDecodedBase
            // builds the same path without this check.
            if (Directory.Exists(extdir))
            {
                path = extdir;
            }
            return path;
        }

        /// <summary>
        /// Gets path of Windows Phone 8.1 sdk
        /// </summary>
        /// <returns></returns>
        public static string GetPhn81XtensionsPath()
        {
            string path = "";
            var extdir = Path.Combine(GetPgmFiles(), $@"Microsoft SDKs\WindowsPhoneApp\v8.1\ExtensionSDKs");
            // Same existence rule as the Windows 8.1 lookup: the path or an empty string.
            if (Directory.Exists(extdir))
            {
                path = extdir;
            }
            return path;
        }

        /// <summary>
        /// Gets path of program data
        /// </summary>
        /// <returns></returns>
        public static string GetProgramDataPath()
        {
            // CommonApplicationData is the machine-wide application data folder, used by CopyExe
            // for the Package Cache location.
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        }

        /// <summary>
        /// Gets path of windows directory
        /// </summary>
        /// <returns></returns>
        public static string GetWinDirPath()
        {
            return Environment.GetEnvironmentVariable("windir");
        }

        /// <summary>
        /// Gets path of windows directory system folder
        /// </summary>
        /// <returns></returns>
        public static string GetSysFolder()
        {
            // On 64-bit machines this gives SysWOW64 under the Windows folder, otherwise System32.
            return CheckIf64() ? System.IO.Path.Combine(GetWinDirPath(), "SysWOW64") : System.IO.Path.Combine(GetWinDirPath(), "System32");
        }

        /// <summary>
        /// Gets path of help viewer appRoot 2.0
        /// </summary>
        /// <returns></returns>
        public static string GetHelpViewer20Path()
        {
            string path = "";
            // The four Help Viewer lookups share one shape: choose the Wow6432Node key on 64-bit
            // machines, read one value, and fall back to "" when the key or value is missing. This
            // one reads AppRoot for v2.0.
            var regkey = CheckIf64() ? @"SOFTWARE\Wow6432Node\Microsoft\Help\v2.0" : @"SOFTWARE\Microsoft\Help\v2.0";

            RegistryKey localKey = Registry.LocalMachine.OpenSubKey(regkey, false);

            if (localKey != null)
            {
                try
                {
                    // A missing AppRoot makes GetValue return null and ToString throw, which the
                    // catch turns into "".
                    path = localKey.GetValue("AppRoot").ToString();
                }
                catch (Exception)
                {
                    path = "";
                }
                localKey.Close();
            }
            return path;
        }

        /// <summary>
        /// Gets path of help viewer appRoot 1.0
        /// </summary>
        /// <returns></returns>
        public static string GetHelpViewer10Path()
        {
            string path = "";
            // Same lookup as the v2.0 version but under the v1.0 Help key.
            var regkey = CheckIf64() ? @"SOFTWARE\Wow6432Node\Microsoft\Help\v1.0" : @"SOFTWARE\Microsoft\Help\v1.0";

            RegistryKey localKey = Registry.LocalMachine.OpenSubKey(regkey, false);

            if (localKey != null)
            {
                try
                {
                    path = localKey.GetValue("AppRoot").ToString();
                }
                catch (Exception)
                {
                    path = "";
                }
                localKey.Close();
            }
            return path;
        }

        /// <summary>
        /// Gets path of help viewer local store 1.0
        /// </summary>
        /// <returns></returns>
        public static string GetHelpViewer10LocalStorePath()
        {
            string path = "";
            // Reads LocalStore instead of AppRoot from the v1.0 Help key.
            var regkey = CheckIf64() ? @"SOFTWARE\Wow6432Node\Microsoft\Help\v1.0" : @"SOFTWARE\Microsoft\Help\v1.0";

            RegistryKey localKey = Registry.LocalMachine.OpenSubKey(regkey, false);

            if (localKey != null)
            {
                try
                {
                    path = localKey.GetValue("LocalStore").ToString();
                }
                catch (Exception)
                {
                    path = "";
                }
                localKey.Close();
            }
            return path;
        }

        /// <summary>
        /// Gets path of help viewer local store 2.0
        /// </summary>
        /// <returns></returns>
        public static string GetHelpViewer20LocalStorePath()
        {
            string path = "";
            // Reads LocalStore from the v2.0 Help key, with the same "" fallback.
            var regkey = CheckIf64() ? @"SOFTWARE\Wow6432Node\Microsoft\Help\v2.0" : @"SOFTWARE\Microsoft\Help\v2.0";

            RegistryKey localKey = Registry.LocalMachine.OpenSubKey(regkey, false);

            if (localKey != null)
            {
                try
                {
                    path = localKey.GetValue("LocalStore").ToString();
                }
                catch (Exception)
                {
                    path = "";
                }
                localKey.Close();
            }
            return path;
        }

        /// <summary>
        /// Get path of C1 Shortcut menu
        /// </summary>
        /// <returns></returns>
        public static string GetC1ShortCutMenuPath()
        {
            // GetWindowsVersion reads the registry on each call, so this can read it up to four
            // times. "6.2" or "6.3" selects a folder under Program Files, "5.1" or "5.2" the
            // all-users Start Menu under Documents and Settings, and any other version the Start
            // Menu under ProgramData.
            if (GetWindowsVersion() == "6.3" || GetWindowsVersion() == "6.2")
            {
                return System.IO.Path.Combine(GetPgmFiles(), @"VelteNor\C1StartMenu");
            }
            else if (GetWindowsVersion() == "5.1" || GetWindowsVersion() == "5.2")
            {
                return @"C:\Documents and Settings\All Users\Start Menu\Programs\VelteNor";
            }
            else
            {
                return @"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\VelteNor";
            }
        }

        /// <summary>
        /// Gets base path from given localized string
        /// </summary>
        /// <param name="baseName"></param>
        /// <returns></returns>
        public static string GetDecodedBase(string baseName)
        {
            // The VSVersions object is created on every call, even for tokens that do not use it.
            // Any unknown token returns an empty string.
            var vs = new VSVersions();
            switch (baseName)
            {
                case "MyDocuments":
                    return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                case "PgmFls":
                    return GetPgmFiles();
                case "C1ShortCutsMenu":
                    return GetC1ShortCutMenuPath();
                case "CmnFls":
                    return GetCommonFilesPath();
                case "WinV81Extensions":
                    // Unlike GetWin81XtensionsPath, the path is returned whether or not the folder
                    // exists.
                    return Path.Combine(GetPgmFiles(), $@"Microsoft SDKs\Windows\v8.1\ExtensionSDKs");
                case "PhnV81Extensions":
                    return Path.Combine(GetPgmFiles(), $@"Microsoft SDKs\WindowsPhoneApp\v8.1\ExtensionSDKs");
                case "VS2K12Extensions":
                    // If the Visual Studio property is empty, Path.Combine returns just
                    // "Extensions", a relative path.
                    return Path.Combine(vs.ISVS2K12, "Extensions");
                case "VS2K13Extensions":
                    return Path.Combine(vs.ISVS2K13, "Extensions");
                case "VS2K10Extensions":
                    return Path.Combine(vs.ISVS2K10, "Extensions");
                case "VS2K15Extensions":
                    return Path.Combine(vs.ISVS2K15, "Extensions");
                case "VS2K17Extensions":
                    return Path.Combine(vs.ISVS2K17, "Extensions");
                case "Win10SDKDir":
                    return GetWin10SDKPath();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Checks if .Net Framework 3.5 is installed
        /// </summary>
        /// <returns></returns>
        public static string CheckIfNET35Installed()
        {
            string net35status = "";
            // Subkeys under NDP carry names such as "v3.5", "v4" and "v4.0"; each is checked for
            // an Install value.
            using (RegistryKey baseKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, "").OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\"))
            {
                foreach (string versionKeyName in baseKey.GetSubKeyNames())
                {
                    // The Install value is compared as text, so a DWORD of 1 matches via ToString;
                    // the first match ends the loop with "Installed".
                    if (versionKeyName.StartsWith("v3.5") && baseKey.OpenSubKey(versionKeyName).GetValue("Install", "").ToString() == "1")
                    {
                        net35status = "Installed";
                        break;
                    }
                }
            }
            return net35status;
        }

        /// <summary>
        /// Checks if .Net Framework 4.0 is installed
        /// </summary>
        /// <returns></returns>
        public static string CheckIfNET40Installed()
        {
            string net40status = "";
            using (RegistryKey baseKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, "").OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\"))
            {
                foreach (string versionKeyName in baseKey.GetSubKeyNames())
                {
                    // The "v4" prefix matches both the "v4" and "v4.0" subkeys; either one with
                    // Install set to 1 counts.
                    if (versionKeyName.StartsWith("v4") && baseKey.OpenSubKey(versionKeyName).GetValue("Install", "").ToString() == "1")
                    {
                        net40status = "Installed";
                        break;
                    }
                }
            }
            return net40status;
        }

        /// <summary>
        /// Checks if .Net Framework 4.5 or above is installed
        /// </summary>
        /// <returns></returns>
        public static string CheckIfNET45OrLaterInstalled()
        {
            string net45status = "";
            using (RegistryKey baseKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, "").OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\"))
            {
                foreach (string versionKeyName in baseKey.GetSubKeyNames())
                {
                    // Only v4-prefixed subkeys are searched for a "Full" child holding the Release
                    // value.
                    if (versionKeyName.StartsWith("v4"))
                    {
                        RegistryKey subKey = baseKey.OpenSubKey(versionKeyName);
                        foreach (string skey in subKey.GetSubKeyNames())
                        {
                            if (skey == "Full")
                            {
                                // Release is read from the Full subkey. A result is reported
                                // only if that key carries a non-empty Release.
                                if (!string.IsNullOrEmpty(subKey.OpenSubKey(skey).GetValue("Release", "").ToString()))
                                {
                                    net45status = "Installed";
                                    // This break leaves only the inner loop; the outer loop keeps
                                    // running, but the status stays "Installed".
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return net45status;
        }

        /// <summary>
        /// Copies the installer exe if there is some weird location
        /// </summary>
        internal static void CopyExe()
        {
            try
            {
                // The target is a fixed folder under ProgramData\Package Cache; it is created
                // first if it does not exist.
                String InstallerLocation = Path.Combine(GetProgramDataPath(), $@"Package Cache\{{D1B9EAD9-FDA0-4BA3-B6FF-6BCC8B9AFC8C}}");
                if (!Directory.Exists(InstallerLocation))
                {
                    Directory.CreateDirectory(InstallerLocation);
                }
                String cpylocation = Path.Combine(InstallerLocation, "C1WijmoInstaller.exe");
                // The running assembly's file is copied with overwrite on, replacing any earlier
                // copy; any failure in creating the folder or copying is caught and logged as
                // "false".
                File.Copy(Assembly.GetExecutingAssembly().Location, cpylocation, true);
                GlobalOps.AddToLog("Copying Exe", "true");
            }
            catch (Exception ex)
            {
                GlobalOps.AddToLog("Copying Exe", "false");
                GlobalOps.AddToLog("Exception", ex.Message);
            }
        }

        /// <summary>
        /// Touches a visual studio extension , so that it is installed next
        /// </summary>
        internal static void TouchVS()
        {
            // Touches the file path held by each of the five VSVersions ExCn properties; TouchFile
            // skips any that are empty, relative or missing.
            var vs = new VSVersions();
            TouchFile(vs.ExCnVS2K10);
            TouchFile(vs.ExCnVS2K12);
            TouchFile(vs.ExCnVS2K13);
            TouchFile(vs.ExCnVS2K15);
            TouchFile(vs.ExCnVS2K17);
        }

        /// <summary>
        /// Touches a File
        /// </summary>
        internal static void TouchFile(string fileName)
        {
            try
            {
                // Relative or empty names and files that do not exist are skipped without any log
                // entry.
                if (Path.IsPathRooted(fileName) && File.Exists(fileName))
                {
                    // Only the last-write time is set to the current UTC time; the file contents
                    // are not changed.
                    File.SetLastWriteTimeUtc(fileName, DateTime.UtcNow);
                    GlobalOps.AddToLog($"Touching File {fileName}", "true");
                }
            }
            catch (Exception ex)
            {
                GlobalOps.AddToLog($"Touching File {fileName}", "false");
                GlobalOps.AddToLog("Exception", ex.Message);
            }
        }
    }
}
