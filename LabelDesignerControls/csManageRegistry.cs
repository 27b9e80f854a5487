/*
 * Writes and reads string settings as named values under one fixed subkey of the local-machine
 * registry, opening or creating that subkey on each call; errors from setting or reading are
 * logged to the console instead of thrown.
 */
using System;
using Microsoft.Win32;

namespace Label.Designer.Controls
{
    public class csManageRegistry
    {
        public csManageRegistry() { }

        public void saveSettingsToRegistry(string key, string valu)
        {
            // This call sits outside the try, so a failure opening the key reaches the caller.
            RegistryKey rk = Registry.LocalMachine.CreateSubKey("Software\\RunLabel");

            try
            {
                rk.SetValue(key, valu);
                rk.Flush();
            }
            catch (Exception e)
            {
                Console.WriteLine("saveSettingsToRegistry: " + e.ToString());
            }
        }

        public string loadSettingsFromRegistry(string key)
        {
            RegistryKey rk = Registry.LocalMachine.CreateSubKey("Software\\RunLabel");
            string valu = "";
            try
            {
                // A missing value makes GetValue return null, so ToString throws; the catch logs
                // it and the empty string is returned.
                valu = rk.GetValue(key).ToString();
            }
            catch (Exception e)
            {
                Console.WriteLine("loadSettingsFromRegistry: " + e.ToString());
            }

            return valu;
        }
    }
}
