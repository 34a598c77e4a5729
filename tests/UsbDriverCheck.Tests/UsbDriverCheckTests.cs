/*
 * Runs the USB driver check tool end to end under Mono, each time on a fresh file-backed registry
 * folder. A helper program plugs the adapter, pnputil adds driver packages, and the tool runs in a
 * shell so its printed text can be checked. Two tests call RegCheck in-process instead, against
 * ProcessRegistry. Every folder lies under one random root, which is removed when the app domain
 * unloads.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace UsbDriverCheck.Tests
{
    public class UsbDriverCheckTests
    {
        /// <summary>
        /// The instance key the plug helper creates; the in-process tests change its values
        /// directly.
        /// </summary>
        const string Device = @"SYSTEM\CurrentControlSet\Enum\USB\Vid_067b&Pid_2303\5&2c1f0a3&0&1";
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        static readonly Sprachen English = new Sprachen("en-US");
        static readonly string Root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        // Mono reads MONO_REGISTRY_PATH at the first registry access; RegCheck runs in-process on this folder.
        static readonly string ProcessRegistry = NewFolder();

        /// <summary>
        /// The unload handler deletes Root, and with it every folder NewFolder made,
        /// ProcessRegistry included.
        /// </summary>
        static UsbDriverCheckTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", ProcessRegistry);
            AppDomain.CurrentDomain.DomainUnload += delegate { Directory.Delete(Root, true); };
        }

        static string NewFolder()
        {
            string dir = Path.Combine(Root, Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The test binaries come first on PATH, so the tool and helper resolve there. Three
        /// newlines are written and the input closed, so any reads from standard input get blank
        /// lines and then end of input instead of blocking. Output is read fully before
        /// WaitForExit, so a full pipe cannot stall the child.
        /// </summary>
        static string Run(string registry, string command, string lang = "en_US.UTF-8", string dir = null)
        {
            // The command sits inside double quotes after -c, so a command must not contain double
            // quotes of its own.
            var start = new ProcessStartInfo("sh", "-c \"" + command + "\"")
            {
                WorkingDirectory = dir ?? Bin,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            start.EnvironmentVariables["PATH"] = Bin + ":" + Environment.GetEnvironmentVariable("PATH");
            start.EnvironmentVariables["LANG"] = lang;
            using (var process = Process.Start(start))
            {
                process.StandardInput.Write("\n\n\n");
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        // A copy of the tool, with its driver, in a folder of its own below the given one.
        static string ToolIn(string folder)
        {
            // The given path, such as Program Files/ALROLIO, is placed under a new random folder,
            // so copies never collide.
            string dir = Path.Combine(NewFolder(), folder);
            Directory.CreateDirectory(Path.Combine(dir, "Prolific"));
            foreach (var file in new[] { "UsbDriverCheck.exe", "System.Management.dll", Path.Combine("Prolific", "ser2pl.inf") })
                File.Copy(Path.Combine(Bin, file), Path.Combine(dir, file));
            return dir;
        }

        /// <summary>
        /// The in-process tests pass ProcessRegistry, which they delete first so the plug starts
        /// from an empty registry.
        /// </summary>
        static string Plugged(string registry = null)
        {
            registry = registry ?? NewFolder();
            Run(registry, "mono UsbAdapter.exe plug");
            return registry;
        }

        [Fact]
        public void CorrectDriverIsReportedAsInstalled()
        {
            string registry = Plugged();
            Run(registry, "pnputil -i -a Prolific/ser2pl.inf");

            string output = Run(registry, "mono UsbDriverCheck.exe");

            Assert.Contains("Version: 3.4.25.218 \nDate: 20110710\nName: oem0.inf\n", output);
            Assert.Contains(English.Str_alrExi, output);
        }

        [Theory]
        [InlineData("3.3.2.102")]
        [InlineData("3.4.67.325")]
        public void OtherDriverVersionIsReplacedAndAlrolioClosed(string version)
        {
            string registry = Plugged();
            string inf = Path.Combine(registry, "old.inf");
            File.WriteAllText(inf, File.ReadAllText(Path.Combine(Bin, "Prolific", "ser2pl.inf")).Replace("3.4.25.218", version));
            Run(registry, "pnputil -i -a " + inf);
            // A copy of sleep set for 60 seconds gives the tool a process named ALROLIO to close.
            // WaitForExit(5000) shows it ended long before its own timeout.
            File.Copy("/bin/sleep", Path.Combine(registry, "ALROLIO"));
            using (var alrolio = Process.Start(Path.Combine(registry, "ALROLIO"), "60"))
            {
                string output = Run(registry, "mono UsbDriverCheck.exe");

                Assert.Contains(English.Str_WrngDrv + "\nVersion: " + version, output);
                Assert.Contains("Driver package deleted successfully.", output);
                Assert.Contains("Published name :            oem0.inf", output);
                Assert.Contains(English.Str_RemDrv, output);
                Assert.True(alrolio.WaitForExit(5000));
            }
            Assert.Contains("Version: 3.4.25.218", Run(registry, "mono UsbDriverCheck.exe"));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("Program Files")]
        public void MissingDriverIsInstalled(string programFolder)
        {
            string registry = Plugged();
            string dir = null;
            if (programFolder != null)
                dir = ToolIn(Path.Combine(programFolder, "ALROLIO"));

            string output = Run(registry, "mono UsbDriverCheck.exe", dir: dir);

            // Dashes in the version line mean no driver was found before the tool installed one.
            Assert.Contains("Version:  ----------", output);
            Assert.Contains("Published name :            oem0.inf", output);
            Assert.Contains(English.Str_RemDrv, output);
            Assert.Contains("Version: 3.4.25.218", Run(registry, "mono UsbDriverCheck.exe"));
        }

        [Theory]
        [InlineData("@oem7.inf,%mfgname%;Prolific", "oem7.inf")]
        [InlineData("Prolific", "")]
        public void RegistryGivesDriverWhenWmiFindsNone(string mfg, string name)
        {
            // Deleting the folder empties the in-process registry, because Mono keeps its keys as
            // files there.
            Directory.Delete(ProcessRegistry, true);
            Plugged(ProcessRegistry);
            Run(ProcessRegistry, "pnputil -i -a Prolific/ser2pl.inf");
            using (var device = Registry.LocalMachine.OpenSubKey(Device, true))
            {
                // With Driver removed, WMI finds nothing and the info comes from the registry. An
                // Mfg value starting with @oem7.inf gives the name oem7.inf, and a plain value
                // gives an empty name. The date comes back month first: 20110710 becomes
                // 7-10-2011.
                device.DeleteValue("Driver");
                device.SetValue("Mfg", mfg);
            }
            var check = new RegCheck();

            Assert.Null(check.GetDriverInfoFromWmi());
            var info = check.GetDriverInfoFromRegistry();
            Assert.Equal(("3.4.25.218", "7-10-2011", name), (info.Version, info.Date, info.Name));
        }

        [Fact]
        public void UserWithoutAdminRightsIsTurnedAway()
        {
            // runuser starts the tool as nobody, so it runs without root rights, from a copy of
            // its own.
            string output = Run(Plugged(), "runuser -u nobody -- mono UsbDriverCheck.exe", dir: ToolIn(""));

            Assert.Contains(English.Str_AdmRght + English.Str_NotExist, output);
            Assert.Contains(English.Str_AdmRig, output);
        }

        [Theory]
        [InlineData("de_DE.UTF-8", "de-DE", "Betriebssystem: ")]
        [InlineData("de_AT.UTF-8", "de-AT", "Operating System: ")]
        public void TextsFollowTheCulture(string lang, string culture, string text)
        {
            string output = Run(Plugged(), "mono UsbDriverCheck.exe", lang);

            Assert.Contains("Region: " + culture + "\n", output);
            Assert.Contains("\n" + text, output);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ConnectedAdapterNeedsPortName(bool portName)
        {
            Directory.Delete(ProcessRegistry, true);
            Plugged(ProcessRegistry);
            // Without PortName the adapter key alone does not count as a connected adapter.
            if (!portName)
                using (var parameters = Registry.LocalMachine.OpenSubKey(Device + @"\Device Parameters", true))
                    parameters.DeleteValue("PortName");

            Assert.Equal(portName, new RegCheck().GetAllConnectedAdapters());
        }
    }
}
