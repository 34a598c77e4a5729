/*
 * Reads the local machine registry and WMI to find which driver serves one USB device found under
 * a fixed enumeration key. GetDeviceData takes the first instance subkey there and passes its
 * hardware IDs, class GUID and Mfg value to the two public lookups. One lookup queries
 * Win32_PnPSignedDriver per hardware ID; the other walks the device class key for an entry whose
 * MatchingDeviceId is among those IDs. Both return a DriverInfo with version, date and package
 * name, or null. GetAllConnectedAdapters separately reports whether an instance listed by the
 * serenum service has a PortName.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using System.Management;


namespace UsbDriverCheck
{
    public class RegCheck
    {
        /// <summary>
        /// Same path as BaseUsbEnumKey. GetDeviceData uses this one, and GetAllConnectedAdapters
        /// uses the other.
        /// </summary>
        private const string BaseEnumKey = @"SYSTEM\CurrentControlSet\Enum\USB\Vid_067b&Pid_2303";
        const string BaseUsbEnumKey = @"SYSTEM\CurrentControlSet\Enum\USB\Vid_067b&Pid_2303";
        /// <summary>
        /// The serenum service's Enum key holds values named 0, 1, 2 and so on, whose data are
        /// device instance paths. GetAllConnectedAdapters reads them in that order.
        /// </summary>
        const string BaseOnlineUsbEnumKey = @"SYSTEM\CurrentControlSet\Services\serenum\Enum";

        /// <summary>
        /// Values copied from one device instance key. HardwareIds and Mfg stay null when the key
        /// lacks those values.
        /// </summary>
        private sealed class DeviceRegistryData
        {
            public string ClassGuid { get; set; }
            public string[] HardwareIds { get; set; }
            public string Mfg { get; set; }
        }

        // map from string Version to Tuple<string Date, string Name>
        // put into a helper class for clarity.
        public sealed class DriverInfo
        {
            /// <summary>
            /// Any of the three fields may be an empty string, because both lookups fill them
            /// through Convert.ToString, or through GetOemnName for the name.
            /// </summary>
            public string Version { get; set; }
            public string Date { get; set; }
            public string Name { get; set; }
        }

        // helper method to get the device settings from the registry
        // return null on failure
        static DeviceRegistryData GetDeviceData()
        {
            // Returns data for the first instance subkey that opens, so when the device has
            // several instances only one is seen, in whatever order the registry lists them.
            using (var enumKey = Registry.LocalMachine.OpenSubKey(BaseEnumKey))
            {
                if (enumKey == null) return null;

                foreach (var devKeyName in enumKey.GetSubKeyNames())
                {
                    using (var devKey = enumKey.OpenSubKey(devKeyName))
                    {
                        if (devKey == null) continue;

                        // Convert.ToString turns a missing ClassGUID into an empty string, while
                        // the casts leave HardwareIds and Mfg null when their values are missing.
                        return new DeviceRegistryData
                        {
                            ClassGuid = Convert.ToString(devKey.GetValue("ClassGUID")),
                            HardwareIds = (string[])devKey.GetValue("HardwareID"),
                            Mfg = (string)devKey.GetValue("Mfg"),
                        };
                    }
                }
            }
            return null;
        }

        public DriverInfo GetDriverInfoFromWmi()
        {
            var devData = GetDeviceData();
            if (devData == null) return null;

            // query WMI to get the driverinfo
            foreach (var hardId in devData.HardwareIds)
            {
                // WQL string literals need backslashes and quotes escaped; for example, USB\ABC
                // becomes USB\\ABC inside the query.
                var escapedHardId = hardId.Replace(@"\", @"\\").Replace("'", @"\'");
                var queryString = string.Format(
                    // the ' and \ require side-by-side C sharp escaping
                    "select InfName, DriverDate, DriverVersion from Win32_PnPSignedDriver where HardWareID = '{0}'",
                    escapedHardId);
                using (var searcher = new ManagementObjectSearcher(queryString))
                using (var objcol = searcher.Get())
                {
                    if (objcol.Count == 0)
                        continue; // found nothing, try next hardware id

                    // Returns the first row of the first hardware ID that has any rows. Missing
                    // properties become empty strings.
                    return (from mo in objcol.Cast<ManagementObject>()
                            let version = Convert.ToString(mo["DriverVersion"])
                            let date = Convert.ToString(mo["DriverDate"])
                            let InfN = Convert.ToString(mo["InfName"])
                            select new DriverInfo
                            {
                                Version = version,
                                Date = date,
                                Name = InfN
                            })
                        .FirstOrDefault();
                }
            }

            return null;
        }

        public DriverInfo GetDriverInfoFromRegistry()
        {
            var devData = GetDeviceData();
            if (devData == null) return null;

            // crawl the registry to find the driverinfo
            var driversBasePath = string.Format(@"SYSTEM\CurrentControlSet\Control\Class\{0}", devData.ClassGuid);
            using (var driversBase = Registry.LocalMachine.OpenSubKey(driversBasePath))
            {
                if (driversBase == null) return null;
                foreach (var driverName in driversBase.GetSubKeyNames())
                {
                    // ignore security exceptions while searching for the right driver
                    RegistryKey drvKey = null;
                    try
                    {
                        drvKey = driversBase.OpenSubKey(driverName);
                    }
                    catch (System.Security.SecurityException)
                    {
                        continue;   // if we dont have access to a sub key, search another one
                    }

                    // Disposed on every path, the match's return included.
                    using (drvKey)
                    if (drvKey != null)
                    {
                        // Convert.ToString yields an empty string for a missing MatchingDeviceId.
                        var matchId = Convert.ToString(drvKey.GetValue("MatchingDeviceId"));
                        // The match is exact and case-sensitive after upper-casing
                        // MatchingDeviceId, so it succeeds only when the HardwareID entry is
                        // stored in upper case too.
                        if (devData.HardwareIds.Contains(matchId.ToUpper()))
                        {
                            return new DriverInfo
                            {
                                Version = Convert.ToString(drvKey.GetValue("DriverVersion")),
                                Date = Convert.ToString(drvKey.GetValue("DriverDate")),
                                Name = GetOemnName(devData.Mfg)
                            };
                        }
                    }
                }
            }

            return null;
        }

        // OEMN extraction from registry
        private string GetOemnName(string MfgName)
        {
            string ret = "";
            string purchaseDetails = MfgName;

            // Example: Mfg "@oem12.inf,%x%;Y" gives startPos 1 and stopPos 6, so the length is 6 +
            // 4 − 1 = 9 and the result is "oem12.inf". Both searches are case-sensitive and take
            // the first occurrence. No match, or ".inf" before "oem", returns an empty string, and
            // Main then skips the delete step.
            int startPos = purchaseDetails.IndexOf("oem", 0);
            int stopPos = purchaseDetails.IndexOf(".inf", 0);

            if (startPos != -1 && stopPos != -1 && stopPos > startPos)
            {
                int len = (stopPos + 4 - startPos);
                ret = purchaseDetails.Substring(startPos, len);
            }
            return ret;
        }

        // HIER WIRD DIE NORMALE USB-SERIELL VERBINDUNG ÜBERPRÜFT
        public bool GetAllConnectedAdapters()
        {
            // The scan stops at the first serenum value index that is missing, so a gap in the
            // numbering ends it early.
            bool foundvalue = false;

            using (RegistryKey UsbEnumkey = Registry.LocalMachine.OpenSubKey(BaseUsbEnumKey))
            {
                if (UsbEnumkey != null)
                {
                    string[] GetUsbEnumkeyNamens = UsbEnumkey.GetSubKeyNames();
                    int GetOnlineMount = 0;

                    while (true)
                    {
                        using (RegistryKey OnlineUsbEnumkey = Registry.LocalMachine.OpenSubKey(BaseOnlineUsbEnumKey))
                        {
                            if (OnlineUsbEnumkey == null)
                                break;

                            // Value names are the counter as text: "0", "1", and so on. The key is
                            // reopened on each pass.
                            object GetOnlineMountValue = OnlineUsbEnumkey.GetValue(GetOnlineMount.ToString());
                            if (GetOnlineMountValue == null)
                                break;

                            foreach (var GetUsbEnumSubkeyNames in GetUsbEnumkeyNamens)
                            {
                                // An instance counts when the serenum entry ends with its subkey
                                // name and its Device Parameters key has a PortName. The scan goes
                                // on after a hit, so the result only says whether any instance
                                // matched.
                                if (GetOnlineMountValue.ToString().EndsWith(GetUsbEnumSubkeyNames))
                                {
                                    using (RegistryKey deviceparam = Registry.LocalMachine.OpenSubKey(
                                                  "SYSTEM\\CurrentControlSet\\Enum\\USB\\Vid_067b&Pid_2303\\"
                                                + GetUsbEnumSubkeyNames + "\\Device Parameters"))
                                    {
                                        if (deviceparam == null)
                                            continue;

                                        object portValue = deviceparam.GetValue("PortName");
                                        if (portValue == null)
                                            continue;

                                        foundvalue = true;
                                    }
                                }


                            }
                        }
                        GetOnlineMount = GetOnlineMount + 1;
                    }

                }
            }
            return foundvalue;
        }

    }
}
