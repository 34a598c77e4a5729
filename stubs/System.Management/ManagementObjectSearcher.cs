// Stands in for System.Management (WMI), which Mono does not implement: answers
// "select ... from Win32_PnPSignedDriver where HardWareID = '...'" from the registry as Windows keeps it.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        const string Cc = @"SYSTEM\CurrentControlSet\";
        readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            var m = Regex.Match(queryString, @"^select .+ from Win32_PnPSignedDriver where HardWareID = '((?:[^'\\]|\\.)*)'$", RegexOptions.IgnoreCase);
            // Only this one query shape is answered; any other WQL throws NotSupportedException
            // here, whereas WMI would run it.
            if (!m.Success)
                throw new NotSupportedException(queryString);
            string hardwareId = Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1");
            var rows = new List<ManagementObject>();
            using (var root = Registry.LocalMachine.OpenSubKey(Cc + "Enum"))
            {
                foreach (var enumerator in root?.GetSubKeyNames() ?? new string[0])
                    using (var e = root.OpenSubKey(enumerator))
                        foreach (var device in e.GetSubKeyNames())
                            using (var d = e.OpenSubKey(device))
                                foreach (var instance in d.GetSubKeyNames())
                                    using (var i = d.OpenSubKey(instance))
                                    {
                                        var ids = i.GetValue("HardwareID") as string[];
                                        var driver = i.GetValue("Driver") as string;
                                        if (ids == null || ids.Length == 0 || driver == null || !string.Equals(ids[0], hardwareId, StringComparison.OrdinalIgnoreCase))
                                            continue;
                                        using (var c = Registry.LocalMachine.OpenSubKey(Cc + @"Control\Class\" + driver))
                                        {
                                            if (c == null)
                                                continue;
                                            var date = DateTime.ParseExact((string)c.GetValue("DriverDate"), "M-d-yyyy", CultureInfo.InvariantCulture);
                                            rows.Add(new ManagementObject(new Dictionary<string, object>
                                            {
                                                ["InfName"] = c.GetValue("InfPath"),
                                                ["DriverDate"] = date.ToString("yyyyMMdd") + "000000.******+000",
                                                ["DriverVersion"] = c.GetValue("DriverVersion"),
                                            }));
                                        }
                                    }
            }
            return new ManagementObjectCollection(rows);
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, System.IDisposable
    {
        readonly List<ManagementObject> rows;

        internal ManagementObjectCollection(List<ManagementObject> rows)
        {
            this.rows = rows;
        }

        public int Count => rows.Count;

        public IEnumerator GetEnumerator() => rows.GetEnumerator();

        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        /// <summary>
        /// Any property other than the three set in Get throws KeyNotFoundException here, whereas
        /// WMI throws ManagementException for an unknown property.
        /// </summary>
        public object this[string propertyName] => properties[propertyName];
    }
}
