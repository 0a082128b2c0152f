using System;
using System.Collections;
using System.Reflection;
using System.ServiceModel;

namespace LanlavikTests
{
    /// <summary>
    /// Test-side workaround for Mono's WCF: to build a client from the configuration, Mono looks
    /// the endpoint's contract name up as a type, scanning every loaded assembly's types for a
    /// matching ServiceContract ConfigurationName. PRIDALOR.LANLAVIK's types cannot all load here
    /// (some derive from WPF types), so the scan throws, and afterwards never finds the contracts.
    /// Register puts the PRIDALOR.LANLAVIK contract types into the cache that scan fills. Does nothing off Mono.
    /// </summary>
    internal static class MonoWcfContracts
    {
        public static void Register()
        {
            Type util = typeof(ClientBase<>).Assembly.GetType("System.ServiceModel.Configuration.ConfigUtil");
            Type entryType = typeof(ClientBase<>).Assembly.GetType("System.ServiceModel.Configuration.NamedConfigType");
            FieldInfo cacheField = util == null ? null : util.GetField("cached_named_config_types", BindingFlags.NonPublic | BindingFlags.Static);
            if (Type.GetType("Mono.Runtime") == null || entryType == null || cacheField == null)
                return;

            var cache = (IList) cacheField.GetValue(null);
            lock (cache)
            {
                foreach (Type contract in new[] { typeof(DrareBex.PRIDALOR.CRBLizServer.LicenceService17Soap),
                                                  typeof(DrareBex.PRIDALOR.CRBProdServer.PartnerService17Soap),
                                                  typeof(DrareBex.PRIDALOR.PRDWebServer.PrdWebservice) })
                {
                    object entry = Activator.CreateInstance(entryType, true);
                    PropertyInfo category = entryType.GetProperty("Category");
                    category.SetValue(entry, Enum.Parse(category.PropertyType, "Contract"));
                    entryType.GetProperty("Name").SetValue(entry, contract.GetCustomAttribute<ServiceContractAttribute>().ConfigurationName);
                    entryType.GetProperty("Type").SetValue(entry, contract);
                    cache.Add(entry);
                }
            }
        }
    }
}
