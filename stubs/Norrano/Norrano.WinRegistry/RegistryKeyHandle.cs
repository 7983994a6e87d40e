// Stand-in for the maker's framework (Norrano.WinRegistry): reads and writes keys of the Windows registry (Windows only);
// a write to a key that is missing or that the user may not write does nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;

using Microsoft.Win32;

namespace Norrano.WinRegistry
{
    /// <summary>
    /// Reads and writes Windows registry values by hive and subkey path, opening each key in the
    /// default registry view and closing it within the same call. Writes go through Change, which
    /// skips a missing key and swallows security, access and I/O exceptions, so a failed write
    /// returns without notice. Reads of a missing key give 0 or an empty name list.
    /// </summary>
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
            Change(() =>
            {
                using (RegistryKey root = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
                {
                    root.CreateSubKey(subkey).Dispose();
                }
            });
        }

        public void WriteStringValue(RegistryHive hive, string subkey, string name, string value)
        {
            Change(hive, subkey, key => key.SetValue(name, value, RegistryValueKind.String));
        }

        public void WriteDwordValue(RegistryHive hive, string subkey, string name, uint value)
        {
            Change(hive, subkey, key => key.SetValue(name, unchecked((int)value), RegistryValueKind.DWord));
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
            Change(hive, subkey, key => key.DeleteValue(name, false));
        }

        // A key that is missing or can't be opened or written (no rights) is left as it is.
        private static void Change(RegistryHive hive, string subkey, Action<RegistryKey> change)
        {
            Change(() =>
            {
                using (RegistryKey key = Open(hive, subkey, true))
                {
                    if (key != null)
                    {
                        change(key);
                    }
                }
            });
        }

        private static void Change(Action change)
        {
            try
            {
                change();
            }
            catch (Exception e) when (e is SecurityException || e is UnauthorizedAccessException || e is IOException)
            {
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
