/*
 * Reads machine-wide settings from the registry under LocalMachine. Configuration builds its key
 * path once from the process bitness and a key name, and each getter opens that key again per
 * call. SdkConfiguration keeps one shared instance for the DranetiaCommon key and forwards its
 * string and int reads to it.
 */
using System;

namespace Dranetia.Diagnostics
{
    /// <summary>
    /// Reads values under HKLM\SOFTWARE\Dranetia\&lt;keyRoot&gt;. Any failure, or a missing key,
    /// gives the caller's default.
    /// </summary>
    internal class Configuration
    {
        private readonly string registryRoot;
        /// <summary>
        /// Tests the process pointer size, not the OS. A 64-bit process builds
        /// SOFTWARE\Wow6432Node\Dranetia\&lt;keyRoot&gt;, and a 32-bit one builds
        /// SOFTWARE\Dranetia\&lt;keyRoot&gt;.
        /// </summary>
        public bool Is64Bit => IntPtr.Size == 8;

        public Configuration(string keyRoot)
        {
            registryRoot = @"SOFTWARE\";
            if (Is64Bit)
            {
                registryRoot += @"Wow6432Node\";
            }
            registryRoot += @"Dranetia\";
            registryRoot += keyRoot;
        }

        public string GetMachineConfigurationString(string name, string defaultValue)
        {
            try
            {
                using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registryRoot))
                    if (key != null)
                    {
                        // A value that exists but is not a string, such as a DWORD, yields null
                        // here rather than the default.
                        return key.GetValue(name, defaultValue) as string;
                    }
            }
            catch
            {
            }
            return defaultValue;
        }

        public int GetMachineConfigurationInt(string name, int defaultValue)
        {
            try
            {
                using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registryRoot))
                    if (key != null)
                    {
                        // The unboxing cast throws for any value that is not a 32-bit integer,
                        // such as the string "5", and the empty catch then returns the default.
                        return (int)key.GetValue(name, defaultValue);
                    }
            }
            catch
            {
            }
            return defaultValue;
        }
    }

    /// <summary>
    /// Settings shared by the SDK, read from the DranetiaCommon key.
    /// </summary>
    static class SdkConfiguration
    {
        private static readonly Configuration Config = new Configuration("DranetiaCommon");

        public static string GetString(string name, string defaultValue)
        {
            return Config.GetMachineConfigurationString(name, defaultValue);
        }

        public static int GetInt(string name, int defaultValue)
        {
            return Config.GetMachineConfigurationInt(name, defaultValue);
        }
    }
}
