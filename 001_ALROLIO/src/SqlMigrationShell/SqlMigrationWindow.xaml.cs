/*
 * Collects source and target connection strings and passwords through ChangeConnectionDialog, then
 * runs SqlMigrationService.MigrateData on a BackgroundWorker. The click handler validates the
 * strings, locks the button and packs the arguments into a tuple. The completion handler unlocks
 * the UI and reports either the error or success. On success it can make the target the new
 * source. Closing the window ends the application.
 */
using System;
using System.Windows;
using CommonServiceLocator;
using Unity;
using ALROLIO.Common.Application;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Interfaces;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.SqlMigration;
using System.ComponentModel;
using ALROLIO.UI.Functionality.Common.ChangeConnection;
using ALROLIO.Versioning;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.ExceptionHandling;

namespace ALROLIO.SqlMigrationShell
{
    public partial class SqlMigrationWindow
    {
        /// <summary>
        /// Created in the constructor with both handlers attached; the migrate button is disabled
        /// while it runs.
        /// </summary>
        private BackgroundWorker _bwMigrate;

        /// <summary>
        /// Passwords are kept beside the text boxes, which show only the safe connection string
        /// returned by the dialog, and both are passed to the migration together.
        /// </summary>
        private string _sourcePassword;
        private string _tagretPassword;

        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }

        [Dependency]
        public ISqlMigrationService SqlMigrationService { get; set; }

        [Dependency]
        public IInstallerSettings InstallerSettings { get; set; }

        [Dependency]
        public IVersionStrategy VersionStrategy { get; set; }

        [Dependency]
        public IClientsManager ClientsManager { get; set; }

        public SqlMigrationWindow()
        {
            InitializeComponent();
            _bwMigrate = new BackgroundWorker();
            _bwMigrate.DoWork += _bwMigrate_DoWork;
            _bwMigrate.RunWorkerCompleted += _bwMigrate_RunWorkerCompleted;
        }

        /// <summary>
        /// Raised after DoWork finishes, on the thread that started the worker, so the controls can
        /// be touched directly.
        /// </summary>
        void _bwMigrate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnMigrate.IsEnabled = true;
            pbeMigration.Visibility = Visibility.Hidden;

            if (e.Error != null)
            {
                // Every error is logged. A BlException shows its own message and any other error
                // the generic migration error; in both cases the switch to the target is skipped.
                ExceptionHelper.HandleLog(e.Error);
                var blException = e.Error as BlException;
                if (blException != null)
                    UINotificationsService.ShowError(blException.Message);
                else
                    UINotificationsService.ShowError(MigrationShellStrings.MigrationError);
                return;
            }

            // After a successful migration with the switch option checked, the target string and
            // password become the source.
            if (chbSwitchToGenDb.IsChecked == true)
            {
                tbeSourceConnStr.Text = tbeTargetConnStr.Text;
                _sourcePassword = _tagretPassword;
            }

            UINotificationsService.ShowInformation(MigrationShellStrings.MigrationSuccessfullMessage);
        }

        void _bwMigrate_DoWork(object sender, DoWorkEventArgs e)
        {
            // The tuple order set in btnMigrate_Click is source string, source password, target
            // string, target password, switch flag.
            var arguments = (Tuple<string, string, string, string, bool?>) e.Argument;
            SqlMigrationService.MigrateData(
                arguments.Item1, arguments.Item2, arguments.Item3,
                arguments.Item4, arguments.Item5.Value);
        }

        private void btnMigrate_Click(object sender, RoutedEventArgs e)
        {
            // Empty or whitespace-only strings stop here before the UI is locked; passwords are
            // not checked and may still be null.
            if (string.IsNullOrWhiteSpace(tbeSourceConnStr.Text))
            {
                UINotificationsService.ShowError(MigrationShellStrings.SourceConnectionEmptyError);
                return;
            }

            if (string.IsNullOrWhiteSpace(tbeTargetConnStr.Text))
            {
                UINotificationsService.ShowError(MigrationShellStrings.TargetConnectionEmptyError);
                return;
            }

            // The button stays disabled until RunWorkerCompleted, so RunWorkerAsync is not called
            // again while the worker is busy.
            btnMigrate.IsEnabled = false;
            pbeMigration.Visibility = Visibility.Visible;
            
            _bwMigrate.RunWorkerAsync(Tuple.Create(
                tbeSourceConnStr.Text, _sourcePassword,
                tbeTargetConnStr.Text, _tagretPassword,
                chbSwitchToGenDb.IsChecked));
        }

        private void DXWindow_Closed(object sender, EventArgs e)
        {
            // Closing this window ends the whole application.
            Application.Current.Shutdown();
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void btnChangeSource_Click(object sender, RoutedEventArgs e)
        {
            var dlg = ServiceLocator.Current.GetInstance<ChangeConnectionDialog>();
            dlg.ConnectionTypeChoices = ConnectionType.Source;
            dlg.Owner = this;
            dlg.Password = _sourcePassword;
            dlg.SafeConnectionString = tbeSourceConnStr.Text;
            // Only the source dialog runs a custom check, which validates the client version
            // through the clients manager; the target dialog sets none.
            dlg.CustomCheckFunc = connSettings => ClientsManager.CheckClientVersion(connSettings, null);
            // ShowDialog returns a nullable bool, and only an explicit true copies the edited
            // string and password back.
            if (dlg.ShowDialog() == true)
            {
                tbeSourceConnStr.Text = dlg.SafeConnectionString;
                _sourcePassword = dlg.Password;
            }
        }

        private void btnChangeTarget_Click(object sender, RoutedEventArgs e)
        {
            var dlg = ServiceLocator.Current.GetInstance<ChangeConnectionDialog>();
            dlg.ConnectionTypeChoices = ConnectionType.Target;
            dlg.Owner = this;
            dlg.Password = _tagretPassword;
            dlg.SafeConnectionString = tbeTargetConnStr.Text;
            if (dlg.ShowDialog() == true)
            {
                tbeTargetConnStr.Text = dlg.SafeConnectionString;
                _tagretPassword = dlg.Password;
            }
        }
    }
}
