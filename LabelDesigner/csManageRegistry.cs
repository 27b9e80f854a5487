/*
 * Stores and reads string settings under the RunLabel subkey of HKEY_LOCAL_MACHINE through static
 * methods, and each of them opens the subkey, creating it when it is absent. The writer and the
 * one-argument reader print exceptions to the console instead of throwing them.
 */
using System;
using Microsoft.Win32;

namespace Label_Designer
{
    public class csManageRegistry
    {
        public csManageRegistry()
        {
            
        }

        public static void saveSettingsToRegistry(string key, string valu)
        {
            // CreateSubKey runs outside the try, so an exception raised while opening the key
            // reaches the caller.
            RegistryKey reg = Registry.LocalMachine.CreateSubKey("Software\\RunLabel");
            
            try
            {
                reg.SetValue(key, valu);
                reg.Flush();
            }
            catch (Exception ex)
            {
                Console.WriteLine("saveSettingsToRegistry: " + ex.ToString());
            }
        }

        public static string loadSettingsFromRegistry(string key)
        {
            RegistryKey reg = Registry.LocalMachine.CreateSubKey("Software\\RunLabel");
            // This value is returned when the key is absent: GetValue then returns null, and the
            // ToString call throws into the catch below.
            string valu = "-1";

            Console.WriteLine("Loading regkey : " + key);

            try
            {
                valu = reg.GetValue(key).ToString();
            }
            catch (Exception ex)
            {
                Console.WriteLine("loadSettingsFromRegistry: " + ex.ToString());
            }

            return valu;
        }

        /// <summary>
        /// The value of the key, or defaultValue when the key has never been written.
        /// </summary>
        public static string loadSettingsFromRegistry(string key, string defaultValue)
        {
            object valu = Registry.LocalMachine.CreateSubKey("Software\\RunLabel").GetValue(key);
            // Testing for null directly avoids the exception-and-sentinel path of the one-argument
            // overload.
            return valu == null ? defaultValue : valu.ToString();
        }
    }

}
