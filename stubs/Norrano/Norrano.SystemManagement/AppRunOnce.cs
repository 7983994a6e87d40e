// Stand-in for the maker's framework (Norrano.SystemManagement): a program that Windows starts once at the next logon,
// written as a value of HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce (Windows only).
using System;

using Microsoft.Win32;

using Norrano.WinRegistry;

namespace Norrano.SystemManagement
{
    public class AppRunOnce
    {
        private const string RunOnceKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";

        // False when the value can't be written (no access, or no registry on this system).
        public bool Write(string name, string filePath)
        {
            try
            {
                RegistryKeyHandle registry = new RegistryKeyHandle();
                registry.CreateSubKey(RegistryHive.LocalMachine, RunOnceKey);
                registry.WriteStringValue(RegistryHive.LocalMachine, RunOnceKey, name, filePath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
