/*
 * Stores each fan control's position as a DWORD registry value under HKEY_LOCAL_MACHINE. The value
 * name is the control's index written in decimal, and the stored number is the FanPositions value.
 * The constructor works out the subkey path and creates any missing levels, so Read, Write,
 * GetCount and DeleteAll all use the same BaseKey and Subkey.
 */
using System;
using System.Collections.Generic;
using Norrano.WinRegistry;
using Microsoft.Win32;

namespace ThermalConsole.Utilities.Fan {
    public class FanPositionManagement {
        #region Constructors
        public FanPositionManagement() {
            string sSubkeyPath = string.Empty;
            List<string> lSubkeyList = null;

            try {
                if (this.m_registryKeyManager == null) {
                    this.m_registryKeyManager = new RegistryKeyHandle();
                }//fi;

                this.BaseKey = RegistryHive.LocalMachine;
                this.ProductName = FanPositionManagement.REG_SUBKEY_DEFAULT_ROOT_FOLDER;

                // The path is built from the product root folder and the Fan\FanPosition
                // subfolder. The same path is later split to create its levels.
                sSubkeyPath = RegistryNorranoKeyPath.Get(FanPositionManagement.REG_SUBKEY_DEFAULT_ROOT_FOLDER, true, FanPositionManagement.REG_SUBKEY_DEFAULT_ROOT_SUBFOLDER);
                this.Subkey = sSubkeyPath;

                lSubkeyList = new List<string>();
                RegistryNorranoKeyPath.ToPathList(sSubkeyPath, ref lSubkeyList);
                foreach (string item in lSubkeyList) {
                    // Only non-blank entries that contain a backslash are checked. Each missing
                    // one is created under LocalMachine.
                    if (!string.IsNullOrEmpty(item) && !string.IsNullOrWhiteSpace(item) && (item.IndexOf(@"\") != -1)) {
                        if (!this.m_registryKeyManager.IsSubkeyExist(RegistryHive.LocalMachine, item)) {
                            this.m_registryKeyManager.CreateSubKey(RegistryHive.LocalMachine, item);
                        }//fi;
                    }//fi;
                }//fe;
            }

            catch (Exception ex) {
                // Failures are printed and swallowed. Properties set before the failure keep their
                // values, and the rest keep their defaults, so a later call may use a null Subkey.
                Console.WriteLine(ex);
            }
        }//ef; FanPositionManagement()
        #endregion

        #region Properties
        public string ProductName {
            get;
            protected set;
        }
        public RegistryHive BaseKey {
            get;
            protected set;
        }
        public string Subkey {
            get;
            protected set;
        }
        #endregion

        #region Methods
        #region Public
        /// <summary>
        /// Counts the value names under Subkey, which is one per fan index written so far.
        /// </summary>
        public int GetCount() {
            List<string> lKeysValue = new List<string>();

            m_registryKeyManager.GetValueNames(this.BaseKey, this.Subkey, ref lKeysValue);
            
            return lKeysValue.Count;
        }

        public void Read(int fanControlIndex, out FanPositions pFanPosition) {
            uint uiValue = 0;
            int iFanPositionContentSize = 0;

            pFanPosition = FanPositions.Unknown;

            // The value name is the index as text, so index 3 is stored under "3".
            m_registryKeyManager.ReadDwordValue(this.BaseKey, this.Subkey, fanControlIndex.ToString(), out uiValue);

            iFanPositionContentSize = Enum.GetNames(typeof(FanPositions)).Length;
            // Accepts only numbers below the count of FanPositions names. With five names, 0 to 4
            // are cast and anything higher leaves Unknown.
            if (uiValue >= iFanPositionContentSize) {
                return;
            }//fi;

            pFanPosition = (FanPositions)uiValue;
        }

        public void Write(int fanControlIndex, FanPositions newFanPosition) {
            uint uiValue = 0;

            if (this.m_registryKeyManager == null) {
                return;
            }//fi;

            // The enum is stored as its underlying number, the form Read casts back.
            uiValue = (uint)newFanPosition;

            m_registryKeyManager.WriteDwordValue(this.BaseKey, this.Subkey, fanControlIndex.ToString(), uiValue);
        }

        public void DeleteAll() {
            List<string> lKeysValue = new List<string>();

            m_registryKeyManager.GetValueNames(this.BaseKey, this.Subkey, ref lKeysValue);
            if (lKeysValue.Count == 0) {
                return;
            }

            // Removes every value under Subkey one at a time. The subkey itself stays.
            foreach(string keyValue in lKeysValue) {
                m_registryKeyManager.DeleteValue(this.BaseKey, this.Subkey, keyValue);
            }
        }
        #endregion
        #endregion

        #region Variables
        private const string REG_SUBKEY_DEFAULT_ROOT_FOLDER = @"ThermalConsole";
        private const string REG_SUBKEY_DEFAULT_ROOT_SUBFOLDER = @"Fan\FanPosition";

        private RegistryKeyHandle m_registryKeyManager;
        #endregion
    }//ec; FanPositionManagement
}
