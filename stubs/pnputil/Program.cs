// Stands in for Windows' pnputil: "-i -a <inf>" publishes a driver package as oemN.inf and installs it
// on the present devices it fits, "-f -d oemN.inf" removes it again. Published packages are kept in
// INF/ inside the registry folder (MONO_REGISTRY_PATH), the driver entries in the registry as Windows keeps them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace PnpUtil
{
    class Program
    {
        const string EnumKey = @"SYSTEM\CurrentControlSet\Enum";
        const string ClassKey = @"SYSTEM\CurrentControlSet\Control\Class";
        static readonly RegistryKey Hklm = Registry.LocalMachine;

        static int Main(string[] args)
        {
            string store = Path.Combine(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ".mono", "registry"), "INF");
            Directory.CreateDirectory(store);
            string option = args.Length == 3 ? args[0] + " " + args[1] : "";
            if (option == "-i -a")
                return Add(store, args[2].Replace('\\', '/'));
            if (option == "-f -d")
                return Delete(store, args[2]);
            Console.WriteLine("Usage: pnputil -i -a <inf> | -f -d <oemN.inf>");
            return 1;
        }

        static int Add(string store, string path)
        {
            Console.WriteLine("Processing inf :            {0}", Path.GetFileName(path));
            string guid, version, date, mfg;
            string[] hardwareIds;
            try
            {
                var inf = ReadInf(path);
                string[] driverVer = inf["Version"]["DriverVer"].Split(',');
                date = DateTime.ParseExact(driverVer[0].Trim(), "M/d/yyyy", CultureInfo.InvariantCulture).ToString("M-d-yyyy");
                version = driverVer[1].Trim();
                guid = inf["Version"]["ClassGuid"].ToUpperInvariant();
                // Only the first Manufacturer entry is used, and its models section is looked up
                // by its bare name, without the platform decorations such as NTamd64 that Windows
                // applies.
                var maker = inf["Manufacturer"].First();
                hardwareIds = inf[maker.Value.Split(',')[0].Trim()].Values.SelectMany(v => v.Split(',').Skip(1)).Select(id => id.Trim()).ToArray();
                mfg = maker.Key.ToLowerInvariant() + ";" + inf["Strings"][maker.Key.Trim('%')].Trim('"');
            }
            catch (Exception e)
            {
                Console.WriteLine("Adding the driver package failed : Invalid INF passed as parameter. ({0})", e.Message);
                return 2;
            }

            // A new oemN.inf is published on every call, even for a package already in the store,
            // whereas Windows' pnputil reuses the existing published name.
            int n = 0;
            while (File.Exists(Path.Combine(store, "oem" + n + ".inf")))
                n++;
            string published = "oem" + n + ".inf";
            File.Copy(path, Path.Combine(store, published));

            foreach (var device in Devices())
                using (var dev = Hklm.OpenSubKey(device, true))
                {
                    var ids = dev.GetValue("HardwareID") as string[] ?? new string[0];
                    string match = hardwareIds.FirstOrDefault(id => ids.Contains(id, StringComparer.OrdinalIgnoreCase));
                    if (match == null)
                        continue;
                    using (var cls = Hklm.CreateSubKey(ClassKey + "\\" + guid))
                    {
                        var used = cls.GetSubKeyNames();
                        string entry = Enumerable.Range(0, 10000).Select(i => i.ToString("D4")).First(e => !used.Contains(e));
                        using (var drv = cls.CreateSubKey(entry))
                        {
                            drv.SetValue("MatchingDeviceId", match.ToLowerInvariant());
                            drv.SetValue("DriverVersion", version);
                            drv.SetValue("DriverDate", date);
                            drv.SetValue("InfPath", published);
                        }
                        dev.SetValue("Driver", guid + "\\" + entry);
                        dev.SetValue("Mfg", "@" + published + "," + mfg);
                    }
                    Console.WriteLine("Successfully installed the driver on a device on the system.");
                }
            Console.WriteLine("Driver package added successfully.");
            Console.WriteLine("Published name :            {0}", published);
            return 0;
        }

        static int Delete(string store, string published)
        {
            string file = Path.Combine(store, Path.GetFileName(published));
            if (!File.Exists(file))
            {
                Console.WriteLine("Deleting the driver package failed : Invalid INF passed as parameter.");
                return 2;
            }
            var removed = new List<string>();
            using (var classes = Hklm.OpenSubKey(ClassKey, true))
                foreach (var guid in classes?.GetSubKeyNames() ?? new string[0])
                    using (var cls = classes.OpenSubKey(guid, true))
                        foreach (var entry in cls.GetSubKeyNames())
                        {
                            using (var drv = cls.OpenSubKey(entry))
                                if (!string.Equals(drv.GetValue("InfPath") as string, published, StringComparison.OrdinalIgnoreCase))
                                    continue;
                            cls.DeleteSubKeyTree(entry);
                            removed.Add(guid + "\\" + entry);
                        }
            foreach (var device in Devices())
                using (var dev = Hklm.OpenSubKey(device, true))
                    if (removed.Contains(dev.GetValue("Driver") as string))
                        dev.DeleteValue("Driver");
            File.Delete(file);
            Console.WriteLine("Driver package deleted successfully.");
            return 0;
        }

        static Dictionary<string, Dictionary<string, string>> ReadInf(string path)
        {
            var inf = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> section = null;
            foreach (var raw in File.ReadAllLines(path))
            {
                // Everything after the first ';' is dropped, even inside quotes, and '\' line
                // continuations are not joined, unlike Windows' INF parser.
                string line = raw.Split(';')[0].Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("["))
                    inf[line.Trim('[', ']')] = section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                else if (eq > 0 && section != null)
                    section[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            return inf;
        }

        static IEnumerable<string> Devices()
        {
            var devices = new List<string>();
            using (var root = Hklm.OpenSubKey(EnumKey))
                foreach (var enumerator in root?.GetSubKeyNames() ?? new string[0])
                    using (var e = root.OpenSubKey(enumerator))
                        foreach (var device in e.GetSubKeyNames())
                            using (var d = e.OpenSubKey(device))
                                devices.AddRange(d.GetSubKeyNames().Select(i => string.Join("\\", EnumKey, enumerator, device, i)));
            return devices;
        }
    }
}
