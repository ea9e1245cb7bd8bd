/*
 * Holds sample entries grouped by edition and converts them to a JSON string. The JSON library is
 * loaded as an assembly from resource data, and its JsonConvert.SerializeObject is called through
 * reflection. Any failure gives an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using System.Reflection;
using Microsoft.Win32;
using GrapeCity.Installers.WijmoInstaller.Properties;

namespace GrapeCity.Installers.WijmoInstaller.SampleOps.Containers
{
    public class C1Samples
    {
        public List<EditionSamples> Samples { get; set; }
    }

    public class EditionSamples
    {
        public string Edition { get; set; }
        public List<Sample> Samples { get; set; }
    }

    internal static class JsonConvertOps
    {
        internal static string GetWritableSamples(C1Samples samples)
        {
            string ret = "";
            try
            {
                //get newtonsoft.json.resources
                Assembly jsonAssembly = Assembly.Load(Resources.Newtonsoft_Json);
                Type t = jsonAssembly.GetType("Newtonsoft.Json.JsonConvert");
                if (t == null)
                    return "";
                var parameterTypes = new[] { typeof(object) };
                // Picks the public static, non-generic SerializeObject overload whose only
                // parameter is object. Single throws if no overload or more than one matches, and
                // the catch then turns that into an empty result.
                var serializeMethod = (from i in t.GetMethods(BindingFlags.Static | BindingFlags.Public)
                                       where i.Name.Equals("SerializeObject", StringComparison.InvariantCulture)
                                       where !i.IsGenericMethod
                                       where i.GetParameters().Select(a => a.ParameterType).SequenceEqual(parameterTypes)
                                       select i).Single();
                // The method is static, so the invoke target is null and samples is passed as the
                // only argument.
                var output = serializeMethod.Invoke(null, new object[] { samples });
                if (output != null)
                    ret = output.ToString();
            }
            catch
            {
            }
            // Empty when the type is not found, serialization returns null, or any step throws.
            return ret;
        }
    }

}
