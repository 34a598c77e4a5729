/*
 * Console tool that checks whether one USB device's driver has a fixed version and, if it doesn't,
 * removes it and reinstalls it with pnputil. Main picks its message texts from the current culture
 * through Sprachen. It stops at once if another copy of the same executable is running, and it
 * goes on only on Windows 6.2 or later with administrator rights. RegCheck supplies the driver's
 * version, date and package name, from WMI first and from the registry second. A different version
 * leads to deleting the installed package and then adding an .inf file. When no driver is found,
 * the .inf is added directly. Both paths end by closing another process by name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;

namespace UsbDriverCheck
{
    class Program
    {
        /// <summary>
        /// Expected driver version. Main compares it only with the first Length (10) characters of
        /// the found version, so a found version that starts with this text counts as a match.
        /// </summary>
        const string str_DrVersion = "3.4.25.218";
        /// <summary>
        /// Only the length of this value (8) is used. The WMI date is cut to that many characters
        /// for display, so a CIM datetime of the form yyyymmddHHMMSS.ffffff+zzz keeps just its
        /// yyyymmdd part.
        /// </summary>
        const string str_DrDateWmi = "20110710";
        /// <summary>
        /// Only its length (9) matters here as well. The registry date is cut to at most nine
        /// characters for display, and dates are never compared, only checked for being non-empty.
        /// </summary>
        const string str_DrDateReg = "10-7-2011";

        static void Main(string[] args)
        {
            // The culture name, such as "de-DE", selects German texts. Any other name, including
            // other German regions such as "de-AT", selects English.
            string Sprache = Application.CurrentCulture.ToString();
            Sprachen Sprach = new Sprachen(Sprache);

            // *************************************
            RegCheck TestRegistry = new RegCheck();

            // wenn AlreadyRunning true ist, wird das Programm beendet (prüft ob im Hintergrund schon ein MILELOR-Prozess existiert)
            if (!AlreadyRunning())
            {
                // *************************************
                Console.WriteLine("=========================================================");
                Console.WriteLine("LanlaNix DRIVER CHECK");
                Console.WriteLine("Copy Right MILELOR");
                Console.WriteLine("=========================================================");

                // Daten Auslesen
                string curDir = Environment.CurrentDirectory;
                // ComputerInfo from the Visual Basic runtime supplies the OS name and a dotted
                // version string such as "6.2.9200", which is split below.
                var AktuellesModul = new Microsoft.VisualBasic.Devices.ComputerInfo();
                string Os = AktuellesModul.OSFullName;
                string OsVersion = AktuellesModul.OSVersion;

                // Aktuelle Daten ausgeben
                Console.WriteLine(Sprach.Str_OpSystem + "{0}", Os);
                Console.WriteLine(Sprach.Str_Vers + "{0}", OsVersion);
                Console.WriteLine("Region: {0}", Sprache);
                Console.WriteLine("\n");
                // Versionen:
                // Windows 8           -     6.2
                // Windows 8 Consumer PP - 6.2
                // Windows 7           -     6.1
                // Windows Vista       -     6.0
                // Windows Server 2003 -     5.2
                // Windows XP          -     5.1
                // Windows 2000        -     5.0
                byte intOsVersionFirstDigit = System.Convert.ToByte(OsVersion.Split('.')[0]);
                // Convert.ToByte throws for a part that is not a whole number from 0 to 255, so
                // the version string needs at least two such dotted parts.
                byte intOsVersionAfterDigitPoint = System.Convert.ToByte(OsVersion.Split('.')[1]);
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                // Administrator status is tested here and again through IsAdmin below. Either one
                // being true is enough to continue.
                bool isRunAsAdministrator = principal.IsInRole(WindowsBuiltInRole.Administrator);

                // Passes for version 6.2 or later. For example, "6.1.7601" gives 6 and 1, fails
                // the test, and Main returns after the header without any message, while "10.0.x"
                // passes through the first clause.
                if (intOsVersionFirstDigit > 6 || (intOsVersionFirstDigit >= 6 && intOsVersionAfterDigitPoint >= 2))
                {

                    if (IsAdmin() || isRunAsAdministrator)
                    {
                        // Aktuelle Rechte ausgeben
                        Console.WriteLine(Sprach.Str_UsNm + "{0}", SystemInformation.UserName);
                        Console.WriteLine(Sprach.Str_DomNm + "{0}", SystemInformation.UserDomainName);
                        Console.WriteLine("*************************************************************");
                        Console.WriteLine("\n");

                        // DRIVERS SEARCH!!!
                        Console.WriteLine(Sprach.Str_DrvInfo);
                        Console.WriteLine("\n");

                        string drvVers = "";
                        string drvDate = "";
                        string stringDriverName;
                        //***************************

                        bool checkReg = false;


                        // Both lookups run before either result is looked at, so the registry is
                        // read even when WMI answers. Each returns null when the device key or a
                        // matching driver isn't found.
                        var wmiCheck = TestRegistry.GetDriverInfoFromWmi();      // Auslesen aus der WMI-Datenbank
                        var regCheck = TestRegistry.GetDriverInfoFromRegistry(); // Auslesen aus der Registry

                        // A result counts only with a non-empty date and version. RegCheck uses
                        // Convert.ToString, which turns missing WMI or registry values into empty
                        // strings, and those empty strings are rejected here.
                        if (wmiCheck != null && wmiCheck.Date != "" && wmiCheck.Version != "")
                        {
                            checkReg = true;
                            drvVers = wmiCheck.Version.Substring(0, Math.Min(str_DrVersion.Length, wmiCheck.Version.Length));
                            drvDate = wmiCheck.Date.Substring(0, Math.Min(str_DrDateWmi.Length, wmiCheck.Date.Length));
                            // WMI gives the package's InfName, which is the published name that
                            // pnputil -d takes.
                            stringDriverName = wmiCheck.Name;
                        }
                        else if (regCheck != null && regCheck.Date != "" && regCheck.Version != "")
                        {
                            checkReg = true;
                            drvVers = regCheck.Version.Substring(0, Math.Min(str_DrVersion.Length, regCheck.Version.Length));
                            drvDate = regCheck.Date.Substring(0, Math.Min(str_DrDateReg.Length, regCheck.Date.Length));
                            // From the registry, the name is the oem….inf part parsed out of the
                            // device's Mfg value, or empty when none was found.
                            stringDriverName = regCheck.Name;
                        }
                        else
                        {
                            checkReg = false;
                            drvVers = "";
                            drvDate = "";
                            stringDriverName = "";
                        }

                        //-----------
                        //***************************
                        if (checkReg && drvDate != "" && drvVers != "")
                        {
                            // Any difference in the cut version, older or newer, takes the update
                            // path.
                            if (str_DrVersion != drvVers)
                            {
                                // USB-Treiber Aktualisieren
                                //******************

                                // WARNING
                                //**********************************
                                Console.WriteLine(Sprach.Str_WrngDrv);
                                Console.WriteLine("Version: {0} ", drvVers);
                                Console.WriteLine("Date: {0}", drvDate);
                                Console.WriteLine("Name: {0}", stringDriverName);
                                Console.WriteLine("*************************************************************");
                                Console.WriteLine("\n");

                                Console.WriteLine(Sprach.Str_AdpDisc);
                                Console.WriteLine("\n");
                                Console.WriteLine(Sprach.Str_UsbCon);

                                // wird nur aufgerufen, wenn zuvor der Treiber ausgelesen werden konnte
                                if (stringDriverName != "")
                                {
                                    // pnputil -f -d force-deletes the named driver package. Output
                                    // is redirected so it can be printed here after the process
                                    // ends.
                                    Process myProcess3 = new Process();
                                    ProcessStartInfo myProcessStartInfo3 = new ProcessStartInfo("pnputil", "-f -d \"" + stringDriverName + "\"");
                                    myProcessStartInfo3.RedirectStandardOutput = true;
                                    myProcessStartInfo3.UseShellExecute = false;
                                    myProcess3.StartInfo = myProcessStartInfo3;

                                    myProcess3.Start();
                                    myProcess3.WaitForExit();

                                    // Waits for a key press after pnputil has already exited and
                                    // before its captured output is shown.
                                    Console.ReadKey();
                                    Console.WriteLine(myProcess3.StandardOutput.ReadToEnd());
                                }
                                Console.WriteLine("\n");
                                Console.WriteLine(Sprach.Str_UsbChe);


                                // Alte inf-datei nachinstallieren, da diese zuvor gelöscht wurde
                                string curDir2 = Environment.CurrentDirectory;
                                // The base is the process's working directory, not the
                                // executable's folder, so the .inf file is found only when the
                                // working directory holds the expected subfolder.
                                string curDir3 = PrgPfadKorrektur(curDir2);
                                // With a working directory of C:\Program Files\App on a system
                                // where C:\Programme\App exists, this gives -i -a
                                // "C:\Programme\App\<subfolder>\ser2pl.inf". pnputil -i -a adds
                                // the package and installs it on matching devices.
                                string driverpfad = string.Format("-i -a \"{0}\\Prolific\\ser2pl.inf\"", curDir3);

                                Process myProcess2 = new Process();
                                ProcessStartInfo myProcessStartInfo2 = new ProcessStartInfo("pnputil", driverpfad);
                                myProcessStartInfo2.RedirectStandardOutput = true;
                                myProcessStartInfo2.UseShellExecute = false;
                                myProcess2.StartInfo = myProcessStartInfo2;

                                myProcess2.Start();
                                myProcess2.WaitForExit();

                                Console.ReadKey();
                                Console.WriteLine(myProcess2.StandardOutput.ReadToEnd());

                                Console.WriteLine("*************************************************************");
                                Console.WriteLine("\n");


                                Console.WriteLine("\n");
                                Console.WriteLine(Sprach.Str_RemDrv);
                                // Waits for Enter before the other process is closed.
                                Console.ReadLine();
                                // Closes the first process named "ALROLIO" so it can pick up the new
                                // driver after restart.
                                ProzessBeenden("ALROLIO");

                                return;
                            }
                            else
                            {
                                // Driver Version ok ** !!
                                Console.WriteLine("\n");
                                Console.WriteLine("Version: {0} ", drvVers);
                                Console.WriteLine("Date: {0}", drvDate);
                                Console.WriteLine("Name: {0}", stringDriverName);
                                Console.WriteLine("*************************************************************");
                                Console.WriteLine("\n");
                                // Reached when the cut version equals the expected one; nothing is
                                // installed or removed on this path.
                                Console.WriteLine(Sprach.Str_alrExi);
                                Console.ReadLine();
                                Process process1 = new Process();

                                return;

                            }
                        }
                        else
                        {
                            // USB-DRIVERT IST NICHT VORHANDEN
                            Console.WriteLine("\n");
                            // Reached when neither source gave both a version and a date,
                            // including when the device's registry key is absent.
                            Console.WriteLine("Version:  ----------");
                            Console.WriteLine("Date:     ----------");
                            Console.WriteLine("*************************************************************");
                            Console.WriteLine("\n");


                            // HIER KOMMT DIE ROUTINE ZUM DRIVER-INSTALLIEREN!!!
                            //******************
                            Console.WriteLine(Sprach.Str_AdpDisc);
                            Console.WriteLine("\n");
                            Console.WriteLine(Sprach.Str_UsbChe);
                            string curDir2 = Environment.CurrentDirectory;
                            string curDir3 = PrgPfadKorrektur(curDir2);


                            // Same add-and-install call as in the update path, without deleting
                            // anything first.
                            string driverpfad = string.Format("-i -a \"{0}\\Prolific\\ser2pl.inf\"", curDir3);
                            Process myProcess2 = new Process();
                            ProcessStartInfo myProcessStartInfo2 = new ProcessStartInfo("pnputil", driverpfad);
                            myProcessStartInfo2.RedirectStandardOutput = true;
                            myProcessStartInfo2.UseShellExecute = false;
                            myProcess2.StartInfo = myProcessStartInfo2;

                            myProcess2.Start();
                            myProcess2.WaitForExit();

                            Console.ReadKey();
                            Console.WriteLine(myProcess2.StandardOutput.ReadToEnd());
                            Console.WriteLine("\n");
                            Console.WriteLine(Sprach.Str_RemDrv);
                            Console.ReadLine();
                            // Only the first process with that name is closed; see ProzessBeenden.
                            ProzessBeenden("ALROLIO");


                            return;
                        }
                    }
                    else // ADMINISTRATOR IST NICHT AKTIV!!!
                    {

                        // Without administrator rights, Main prints the combined label, waits for
                        // Enter and returns without touching any driver.
                        Console.WriteLine(Sprach.Str_AdmRght + Sprach.Str_NotExist);
                        Console.WriteLine("*************************************************************");
                        Console.WriteLine("\n");
                        Console.WriteLine(Sprach.Str_AdmRig);
                        Console.ReadLine();
                    }


                }
            }


            return;
        }



        /// <summary>
        /// Returns true when the current Windows identity is in the built-in Administrators role.
        /// Under UAC, a non-elevated token is not reported as being in that role.
        /// </summary>
        static bool IsAdmin()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
        /// <summary>
        /// Replaces "Program Files (x86)" with "Programme(x86)" or "Program Files" with
        /// "Programme"; other paths are returned unchanged. Containing "(x86)" anywhere selects the
        /// second form, which then changes nothing if the exact phrase is absent. The German form
        /// is returned only where that folder exists.
        /// </summary>
        static string PrgPfadKorrektur(string Pfad)
        {
            string a = Pfad;
            string b;
            bool ProgFiles = a.Contains("Program Files");
            bool ProgFilesx86 = a.Contains("(x86)");

            if (ProgFiles == true && ProgFilesx86 == false)
            {
                b = a.Replace("Program Files", "Programme");
            }
            else if (ProgFiles == true && ProgFilesx86 != false)
            {
                // Example: C:\Program Files (x86)\App becomes C:\Programme(x86)\App, and that
                // result is kept only if the folder exists.
                b = a.Replace("Program Files (x86)", "Programme(x86)");
            }
            else
            {
                b = a;
            }
            // Only a German Windows has the German folder; elsewhere the path stays as it is.
            if (!Directory.Exists(b))
            {
                return a;
            }
            return b;
        }


        /// <summary>
        /// Opens Explorer on the folder only when it exists; otherwise it does nothing.
        /// </summary>
        static void OpenExplorer(string path)
        {
            if (Directory.Exists(path))
            {
                Process.Start("explorer.exe", path);
            }
        }

        // ***********************************************************************
        //                          MILELOR UNTER ROUTINEN
        // ***********************************************************************

        // GIBT TRUE ZURÜCK, WENN DAS PROGRAMM BEREITS GEÖFFNET IST!!! 
        // NICHT ÄNDERN, FILTERN CHECK FUNKTIONIERT NUR OHNE ÄNDERUNG!!!!!!
        static bool AlreadyRunning()
        {
            // Looks for other processes with the same process name. One counts only if its main
            // module path equals this assembly's location with forward slashes turned into
            // backslashes, so a copy started from another folder does not count.
            Process currentProcess = Process.GetCurrentProcess();
            Process[] runningProcesses = Process.GetProcessesByName(currentProcess.ProcessName);
            foreach (Process process in runningProcesses)
            {
                if (process.Id != currentProcess.Id &&
                    Assembly.GetExecutingAssembly().Location.Replace("/", "\\") == process.MainModule.FileName)
                {
                    return true;
                }
            }

            return false;
        }

        // MILELOR - prozesse beenden
        static bool ProzessBeenden(string Processname)
        {
            // GetProcessesByName matches names without the .exe extension. The loop stops at the
            // first hit, so at most one process is closed, and the return value says whether one
            // was.
            foreach (Process mProcess in Process.GetProcessesByName(Processname))
            {
                if (mProcess.ProcessName == Processname)
                {
                    KillProcess(mProcess);
                    return true;
                }
            }
            return false;
        }

        // MILELOR - kiilprozesse
        static void KillProcess(Process process)
        {
            // Closing process by system command
            // Works if process has user interface
            // Without a main window nothing is asked to close, and the wait below runs out.
            process.CloseMainWindow();
            // Have to wait here, 
            // otherwise process can stay in memory after CloseMainWindow
            process.WaitForExit(1000);
            // If after CloseMainWindow
            // process is still alive - kill it immediately
            if (!process.HasExited)
            {
                // Kill is reached when the window did not close within the one-second wait, which
                // includes processes that have no main window.
                process.Kill();
            }
            // Close frees this Process object's resources. It does not affect the other process
            // itself.
            process.Close();
        }



    }
}
