/*
 * Holds the console texts for Main in English and German. Each message exists as a pair of
 * constants, and a constructor copies one side of every pair into instance fields, which are
 * exposed as read-write properties. The culture-name constructor chooses German only for exactly
 * "de-DE" and English for anything else, while the parameterless constructor sets German.
 */
using System;
using Microsoft.VisualBasic;
using System.Windows.Forms;


namespace UsbDriverCheck
{
    public class Sprachen
    {
        /// <summary>
        /// Main prints this label with the OS full name filled into a {0} placeholder appended
        /// after it.
        /// </summary>
        const string en_OpSystem = "Operating System: ";
        const string de_OpSystem = "Betriebssystem: ";

        /// <summary>
        /// Both versions of this label are the same text, and every constructor takes the English
        /// one.
        /// </summary>
        const string en_Vers = "Version: ";
        const string de_Vers = "Version: ";

        /// <summary>
        /// The username and domain labels are shown only after the administrator test has passed.
        /// </summary>
        const string en_UsNm = "Username: ";
        const string de_UsNm = "Benutzername: ";

        const string en_DomNm = "User domain name: ";
        const string de_DomNm = "Domainname: ";

        /// <summary>
        /// Main joins this label with Str_NotExist into one line when administrator rights are
        /// missing.
        /// </summary>
        const string en_AdmRght = "Adminstrator right: ";
        const string de_AdmRght = "Adminstratorberechtigung: ";

        const string en_Exist = "EXISTING";
        const string de_Exist = "VORHANDEN";

        const string en_NotExist = "NOT EXISTING";
        const string de_NotExist = "NICHT VORHANDEN";

        /// <summary>
        /// The embedded \n characters break the message across lines when it is written with
        /// Console.WriteLine.
        /// </summary>
        const string en_DrvInfo = "Detecting driver version! This process could take a view minutes.\nPlease wait!";
        const string de_DrvInfo = "Ermittlung der Treiberversion! Diese Prozedur kann einige Minuten dauern. \nBitte warten!";

        /// <summary>
        /// Shown in the update path, followed by the found version, date and name.
        /// </summary>
        const string en_WrngDrv = "!!! WARNING !!! \nWrong USB-driver version detected!";
        const string de_WrngDrv = "!!! WARNUNG !!! \nFalsche Treiberversion erkannt!";

        const string en_AdpDisc = "Please get sure that the ALROLIO-adapter is connected.";
        const string de_AdpDisc = "Bitte stellen Sie sicher, dass der ALROLIO-Adapter angeschlossen ist!";

        /// <summary>
        /// Shown at the end of both install paths, just before Main waits for Enter and closes the
        /// other process.
        /// </summary>
        const string en_RemDrv = "Driver update! If the automatic installtion failed please start\nthe manual installation according to the manual instruction.\nPlease continue by pressing <ENTER> and reboot the ALROLIO-Software";
        const string de_RemDrv = "Treiber Aktualisierung!\nSollte die automatische Installation fehlschlagen, starten Sie \ndie manuelle Installation gemäß Anleitung!\nBitte mit <ENTER> fortfahren und ALROLIO-Software neu starten.";

        const string en_InsDrv = "Install driver! Please start via the Explorer window in the installation path of the ALROLIO software \nin the subfolder \"Redistr\" the installation routine \n\"PL2303_Prolific_3.4.25.218.exe\"\nand follow the instructions to update the driver. \n\nA REBOOT OF THE SYSTEM IS NECESSARY! \n\nPlease continue by pressing <ENTER>.";
        const string de_InsDrv = "Treiber installieren!\nBitte starten Sie über den EXPLORER in dem Installationspfad der ALROLIO-Software \nim Unterordner \"Redistr\" die Installationsroutine \n\"PL2303_Prolific_3.4.25.218.exe\"\nund folgen Sie den Installationsanweisungen, um den Treiber zu installieren. \n\nEIN NEUSTART DES RECHNERS IST ERFORDERLICH!\n\nBitte mit <ENTER> fortfahren.";

        const string en_TesUSB = "Please connect the ALROLIO-adapter and continue with <Y/y>!";
        const string de_TesUSB = "Bitte schließen Sie den ALROLIO-Adapter an und fahren mit <Y/y> fort.";

        /// <summary>
        /// Printed before the package is added in either path. The key press it asks for is read by
        /// Console.ReadKey only after pnputil has exited.
        /// </summary>
        const string en_UsbChe = "Please continue with <Enter> to install the new driver.";
        const string de_UsbChe = "Bitte mit <Enter> fortfahren um den Treiber zu aktualsieren!";

        const string en_DrvSuc = "Driver installation successful!";
        const string de_DrvSuc = "Treiberinstallation erfolgreich!";

        const string en_DrvFai = "ERROR \nDriver installation failed!";
        const string de_DrvFai = "FEHLER\nTreiberinstallation fehlgeschlagen!";

        /// <summary>
        /// Shown when the cut version equals the expected one.
        /// </summary>
        const string en_alrExi = "The correct USB-driver was already installed. Please check the right\nconnection of the ALROLIO-adapter or use another free\nUSB-port of your workstation!";
        const string de_alrExi = "Der richtige USB-Treiber wurde bereits installiert. Bitte überprüfen Sie die\nVerbindung des ALROLIO Adapter oder nutzen Sie einen anderen USB-Port.";

        /// <summary>
        /// Shown to users without administrator rights, before Main waits for Enter and ends.
        /// </summary>
        const string en_AdmRig = "Administrator rights are required for the installation of the USB-driver.\nPlease contact your system administrator.";
        const string de_AdmRig = "Um den USB-Treiber installieren zu können, benötigen Sie Administratorrechte!\nBitte wenden Sie sich an Ihren Systemadministrator";

        /// <summary>
        /// Reaches Main as Str_UsbCon and is printed in the update path before the delete step.
        /// </summary>
        const string en_UsbConcted = "Please continue by uninstalling the uncompatible driver with <Enter>.";
        const string de_UsbConcted = "Bitte mit <Enter> fortfahren um den inkompatiblen Treiber zu deinstallieren.";
        const string en_Manual = "Please check the right connection of the ALROLIO-adapter or use another\nfree USB-port of your workstation. In worst case install the driver manualy\nfrom the directory redistr and switch off the automatic driver update. <see datasheet page X!";
        const string de_Manual = "Bitte überprüfen Sie die Verbindung des ALROLIO Adapters oder nutzen Sie einen anderen freien USB-Port.\nInstallieren Sie dann den <PL2303_Prolific> Treiber aus dem Ordner redistr \n und schalten Sie das automatischen Treiberupdate aus <siehe Anleitung Seite X!";
        const string en_Restart = "Please close the software with <ENTER>\n and connect the ALROLIO-adapter again to the workstation.";
        const string de_Restart = "Bitte beenden Sie die Software mit <ENTER>\nund schließen Sie danach den ALROLIO-Adapter erneut an.";

        /// <summary>
        /// Backing fields. Each stays null until a constructor sets it through its property.
        /// </summary>
        string str_OpSystem;
        string str_Vers;
        string str_UsNm;
        string str_DomNm;
        string str_AdmRght;
        string str_Exist;
        string str_NotExist;
        string str_DrvInfo;
        string str_WrngDrv;
        string str_AdpDisc;
        string str_RemDrv;
        string str_InsDrv;
        string str_TesUSB;
        string str_UsbChe;
        string str_DrvSuc;
        string str_DrvFai;
        string str_alrExi;
        string str_AdmRig;
        string str_UsbCon;
        string str_Manual;
        string str_Restart;


        /// <summary>
        /// Sets German for every text. Str_Vers takes the English constant, whose text is the same.
        /// </summary>
        public Sprachen()  // Voreinstellung
        {
            Str_OpSystem = de_OpSystem;
            Str_Vers = en_Vers;
            Str_UsNm = de_UsNm;
            Str_DomNm = de_DomNm;
            Str_AdmRght = de_AdmRght;
            Str_Exist = de_Exist;
            Str_NotExist = de_NotExist;
            Str_DrvInfo = de_DrvInfo;
            Str_WrngDrv = de_WrngDrv;
            Str_AdpDisc = de_AdpDisc;
            Str_RemDrv = de_RemDrv;
            Str_InsDrv = de_InsDrv;
            Str_TesUSB = de_TesUSB;
            Str_UsbChe = de_UsbChe;
            Str_DrvSuc = de_DrvSuc;
            Str_DrvFai = de_DrvFai;
            Str_alrExi = de_alrExi;
            Str_AdmRig = de_AdmRig;
            Str_UsbCon = de_UsbConcted;
            Str_Manual = de_Manual;
            Str_Restart = de_Restart;

        }
        /// <summary>
        /// Matches the culture name exactly and case-sensitively: "de-DE" gives German, while
        /// "de-AT", "de-CH" or "en-US" fall through to English.
        /// </summary>
        public Sprachen(string Sprache)
        {
            string r_Sprache = Sprache;

            switch (r_Sprache)
            {
                case "de-DE":
                    Str_OpSystem = de_OpSystem;
                    Str_Vers = en_Vers;
                    Str_UsNm = de_UsNm;
                    Str_DomNm = de_DomNm;
                    Str_AdmRght = de_AdmRght;
                    Str_Exist = de_Exist;
                    Str_NotExist = de_NotExist;
                    Str_DrvInfo = de_DrvInfo;
                    Str_WrngDrv = de_WrngDrv;
                    Str_AdpDisc = de_AdpDisc;
                    Str_RemDrv = de_RemDrv;
                    Str_InsDrv = de_InsDrv;
                    Str_TesUSB = de_TesUSB;
                    Str_UsbChe = de_UsbChe;
                    Str_DrvSuc = de_DrvSuc;
                    Str_DrvFai = de_DrvFai;
                    Str_alrExi = de_alrExi;
                    Str_AdmRig = de_AdmRig;
                    Str_UsbCon = de_UsbConcted;
                    Str_Manual = de_Manual;
                    Str_Restart = de_Restart;
                    break;

                // The default case covers every other culture name, including the empty name of
                // the invariant culture.
                default:
                    Str_OpSystem = en_OpSystem;
                    Str_Vers = en_Vers;
                    Str_UsNm = en_UsNm;
                    Str_DomNm = en_DomNm;
                    Str_AdmRght = en_AdmRght;
                    Str_Exist = en_Exist;
                    Str_NotExist = en_NotExist;
                    Str_DrvInfo = en_DrvInfo;
                    Str_WrngDrv = en_WrngDrv;
                    Str_AdpDisc = en_AdpDisc;
                    Str_RemDrv = en_RemDrv;
                    Str_InsDrv = en_InsDrv;
                    Str_TesUSB = en_TesUSB;
                    Str_UsbChe = en_UsbChe;
                    Str_DrvSuc = en_DrvSuc;
                    Str_DrvFai = en_DrvFai;
                    Str_alrExi = en_alrExi;
                    Str_AdmRig = en_AdmRig;
                    Str_UsbCon = en_UsbConcted;
                    Str_Manual = en_Manual;
                    Str_Restart = en_Restart;
                    break;

            }
        }

        /// <summary>
        /// Each property passes straight through to its backing field and can be overwritten after
        /// construction; Main only reads them.
        /// </summary>
        public string Str_OpSystem
        {
            get { return str_OpSystem; }
            set { str_OpSystem = value; }
        }
        public string Str_Vers
        {
            get { return str_Vers; }
            set { str_Vers = value; }
        }
        public string Str_UsNm
        {
            get { return str_UsNm; }
            set { str_UsNm = value; }
        }
        public string Str_DomNm
        {
            get { return str_DomNm; }
            set { str_DomNm = value; }
        }
        public string Str_AdmRght
        {
            get { return str_AdmRght; }
            set { str_AdmRght = value; }
        }
        public string Str_Exist
        {
            get { return str_Exist; }
            set { str_Exist = value; }
        }
        public string Str_NotExist
        {
            get { return str_NotExist; }
            set { str_NotExist = value; }
        }
        /// <summary>
        /// Printed once before the WMI and registry lookups start.
        /// </summary>
        public string Str_DrvInfo
        {
            get { return str_DrvInfo; }
            set { str_DrvInfo = value; }
        }
        public string Str_WrngDrv
        {
            get { return str_WrngDrv; }
            set { str_WrngDrv = value; }
        }
        public string Str_AdpDisc
        {
            get { return str_AdpDisc; }
            set { str_AdpDisc = value; }
        }
        public string Str_RemDrv
        {
            get { return str_RemDrv; }
            set { str_RemDrv = value; }
        }
        public string Str_InsDrv
        {
            get { return str_InsDrv; }
            set { str_InsDrv = value; }
        }
        public string Str_TesUSB
        {
            get { return str_TesUSB; }
            set { str_TesUSB = value; }
        }
        public string Str_UsbChe
        {
            get { return str_UsbChe; }
            set { str_UsbChe = value; }
        }
        public string Str_DrvSuc
        {
            get { return str_DrvSuc; }
            set { str_DrvSuc = value; }
        }
        public string Str_DrvFai
        {
            get { return str_DrvFai; }
            set { str_DrvFai = value; }
        }
        /// <summary>
        /// Read by Main in the branch where the version already matches.
        /// </summary>
        public string Str_alrExi
        {
            get { return str_alrExi; }
            set { str_alrExi = value; }
        }
        /// <summary>
        /// Read by Main only in the branch for missing administrator rights.
        /// </summary>
        public string Str_AdmRig
        {
            get { return str_AdmRig; }
            set { str_AdmRig = value; }
        }

        /// <summary>
        /// Filled from the en_UsbConcted/de_UsbConcted pair by both constructors.
        /// </summary>
        public string Str_UsbCon
        {
            get { return str_UsbCon; }
            set { str_UsbCon = value; }
        }

        public string Str_Manual
        {
            get { return str_Manual; }
            set { str_Manual = value; }
        }
        public string Str_Restart
        {
            get { return str_Restart; }
            set { str_Restart = value; }
        }
    }
}
