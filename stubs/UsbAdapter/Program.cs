// Stands in for the Prolific USB-serial adapter (Vid_067b&Pid_2303): "plug" writes its device key and
// serenum entry as Windows does when it is plugged in, "unplug" removes them again with the device's
// driver entry under Control\Class, as Windows does when it removes a device node.
using System;
using System.Linq;
using Microsoft.Win32;

namespace UsbAdapter
{
    class Program
    {
        const string Serenum = @"SYSTEM\CurrentControlSet\Services\serenum\Enum";

        static int Main(string[] args)
        {
            if (args.Length == 0 || args[0] != "plug" && args[0] != "unplug")
            {
                Console.WriteLine("Usage: UsbAdapter plug|unplug [instance] [port]");
                return 1;
            }
            string instance = @"USB\Vid_067b&Pid_2303\" + (args.Length > 1 ? args[1] : "5&2c1f0a3&0&1");
            string key = @"SYSTEM\CurrentControlSet\Enum\" + instance;
            using (var serenum = Registry.LocalMachine.CreateSubKey(Serenum))
            {
                var online = serenum.GetValueNames().Where(n => n != "Count").OrderBy(int.Parse)
                    .Select(n => (string)serenum.GetValue(n)).Where(p => p != instance).ToList();
                foreach (var name in serenum.GetValueNames())
                    serenum.DeleteValue(name);
                if (args[0] == "plug")
                {
                    // Only ClassGUID, HardwareID and PortName are written; Windows would install a
                    // matching published driver on plug-in, but this stub sets no Driver value
                    // even after pnputil has published one.
                    using (var device = Registry.LocalMachine.CreateSubKey(key))
                    {
                        device.SetValue("ClassGUID", "{4D36E978-E325-11CE-BFC1-08002BE10318}");
                        device.SetValue("HardwareID", new[] { @"USB\VID_067B&PID_2303&REV_0300", @"USB\VID_067B&PID_2303" });
                    }
                    using (var parameters = Registry.LocalMachine.CreateSubKey(key + @"\Device Parameters"))
                        parameters.SetValue("PortName", args.Length > 2 ? args[2] : "COM3");
                    online.Add(instance);
                }
                else
                {
                    using (var device = Registry.LocalMachine.OpenSubKey(key))
                        if (device?.GetValue("Driver") is string driver)
                            Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet\Control\Class\" + driver, false);
                    Registry.LocalMachine.DeleteSubKeyTree(key, false);
                }
                for (int i = 0; i < online.Count; i++)
                    serenum.SetValue(i.ToString(), online[i]);
                serenum.SetValue("Count", online.Count, RegistryValueKind.DWord);
            }
            return 0;
        }
    }
}
