using System.IO;
using System.Linq;
using System;
using System.Reflection;
using GrapeCity.Installers.WijmoInstaller.Variables;
using GrapeCity.Installers.WijmoInstaller.Properties;

namespace GrapeCity.Installers.WijmoInstaller.Operations
{
    /// <summary>
    /// Looks up installed license keys and decides whether one of them covers this release. It also
    /// fetches the machine authorization number.
    /// </summary>
    internal static class LicenseOperations
    {
        /// <summary>
        /// This function retrieves the list of keys on the machine
        /// </summary>
        /// <returns></returns>
        private static String[] GetInstalledKeys()
        {
            // Any failure to load or call the activation assembly is logged and turns into a null
            // result, so callers must handle null.
            try
            {
                //Calls QueryKeys function from the license activation assembly to get installed keys
                Type type = Assembly.Load(Resources.C1LicenseActivation)?.GetType("C1LicenseActivation.QueryKeys");
                if (type != null)
                {
                    BindingFlags flag = BindingFlags.Static | BindingFlags.Public;
                    MethodInfo methodInfo = type.GetMethod("GetInstalledKeys", flag);
                    if (methodInfo != null)
                    {
                        // The call returns null if the method's result is not a string array.
                        return methodInfo.Invoke(null, null) as String[];
                    }
                }
                GlobalOps.AddToLog("Getting list of installed keys", "true");
            }
            catch (Exception ex)
            {
                GlobalOps.AddToLog("Getting list of installed keys", "false");
                GlobalOps.AddToLog("Exception", ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Checks if Wijmo or Ultimate license is present on the machine
        /// </summary>
        /// <returns></returns>
        internal static bool CheckIfLicensed()
        {
            // Only the major part of the product version is compared. For example, "20181.2"
            // becomes 20181.
            var vers = Globals.ProductXml.Root.Descendants("Product").FirstOrDefault().Attribute("version").Value.Split('.')[0];
            //get Installed Keys
            var installedKeys = GetInstalledKeys();
            if (installedKeys != null)
            {
                Globals.MachineSerials = installedKeys.ToList();
                foreach (var key in installedKeys)
                {
                    // Each key is expected to have the form "serial;product". A key without ';'
                    // throws here, and nothing in this method catches it.
                    var ProductVersion = key.Split(';')[1];
                    if (ProductVersion.ToLower().Trim().StartsWith("wijmo") || ProductVersion.ToLower().Trim().EndsWith("ultimate"))
                    {
                        // Takes three characters starting at index 2 of the serial's first dash
                        // segment: the first is a quarter digit and the next two are a two-digit
                        // year.
                        var strkey = key.Split(';')[0].Split('-')[0].Substring(2, 3);
                        var validTill = "20" + strkey.Substring(1, 2);        //The year till which the license is valid
                        var lastQt = (strkey[0]).ToString();                 //The quarter till which the license is valid
                        // The year is advanced by one and the quarter digit is appended. For
                        // example, strkey "318" gives 2019 and then "20193". A release whose major
                        // version is 20193 or lower is covered.
                        var expirydt = (int.Parse(validTill) + 1).ToString() + lastQt;          // (valid till + 1 + Qx)
                        if (int.Parse(vers) <= int.Parse(expirydt))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets authorization number for the dlm product installation
        /// </summary>
        internal static void GetAuthorizationNumber()
        {
            try
            {
                // The DLL is written to the fixed temp path before the wrapper is used, and any
                // failure leaves AuthorizationNumber unchanged.
                File.WriteAllBytes(@"C:\Windows\Temp\c1sac.dll", Resources.c1sac);//copying dll to temp folder
                if (File.Exists(@"C:\Windows\Temp\c1sac.dll"))
                {
                    using (C1SacWrapper c1wrapper = new C1SacWrapper())
                    {
                        //Getting authorization number for current machine
                        Globals.AuthorizationNumber = c1wrapper.GetAuthenticationNumber();
                    }
                }
            }
            catch
            {
            }
        }
    }
}
