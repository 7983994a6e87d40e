// Stand-in for the maker's framework (Norrano.WinRegistry): reads and writes keys of the Windows registry (Windows only).
using System.Collections.Generic;

using Microsoft.Win32;

namespace Norrano.WinRegistry
{
    public class RegistryKeyHandle
    {
        public bool IsSubkeyExist(RegistryHive hive, string subkey)
        {
            using (RegistryKey key = Open(hive, subkey, false))
            {
                return key != null;
            }
        }

        public void CreateSubKey(RegistryHive hive, string subkey)
        {
            using (RegistryKey root = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            {
                root.CreateSubKey(subkey).Dispose();
            }
        }

        public void WriteStringValue(RegistryHive hive, string subkey, string name, string value)
        {
            using (RegistryKey key = Open(hive, subkey, true))
            {
                key.SetValue(name, value, RegistryValueKind.String);
            }
        }

        public void WriteDwordValue(RegistryHive hive, string subkey, string name, uint value)
        {
            using (RegistryKey key = Open(hive, subkey, true))
            {
                key.SetValue(name, unchecked((int)value), RegistryValueKind.DWord);
            }
        }

        // 0 when the value is missing.
        public void ReadDwordValue(RegistryHive hive, string subkey, string name, out uint pValue)
        {
            using (RegistryKey key = Open(hive, subkey, false))
            {
                object value = key == null ? null : key.GetValue(name);
                pValue = value is int ? unchecked((uint)(int)value) : 0;
            }
        }

        public void GetValueNames(RegistryHive hive, string subkey, ref List<string> pNames)
        {
            pNames.Clear();
            using (RegistryKey key = Open(hive, subkey, false))
            {
                if (key != null)
                {
                    pNames.AddRange(key.GetValueNames());
                }
            }
        }

        public void DeleteValue(RegistryHive hive, string subkey, string name)
        {
            using (RegistryKey key = Open(hive, subkey, true))
            {
                key.DeleteValue(name, false);
            }
        }

        private static RegistryKey Open(RegistryHive hive, string subkey, bool writable)
        {
            using (RegistryKey root = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            {
                return root.OpenSubKey(subkey, writable);
            }
        }
    }
}
