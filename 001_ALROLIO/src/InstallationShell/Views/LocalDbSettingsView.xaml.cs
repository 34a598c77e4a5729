/*
 * Installer page that picks where the local database goes, in one of three modes: a new local
 * database, an existing one, or a migration from a legacy database folder. Each mode has its own
 * text box, filled by a connection dialog or a folder picker, and its own private password field
 * that the dialog fills. OnViewOpen shows or hides controls by Context.Version, loads channels and
 * the group limit once, and resets the page when the version changes. CanContinue enables Next
 * only when the checked mode has its text filled in, and OnNext copies that mode's values into the
 * shared Context.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using ALROLIO.Common.Application;
using ALROLIO.HW.Data;
using ALROLIO.UI.Functionality.Clients;
using ALROLIO.UI.Functionality.Common.ChangeConnection;
using ALROLIO.Localization;
using ALROLIO.Localization.LocalizationFiles.Installer;
using ALROLIO.Versioning;

namespace ALROLIO.InstallationShell.Views
{
    /// <summary>
    /// Interaction logic for LocalDbSettingsView.xaml
    /// </summary>
    public partial class LocalDbSettingsView : ViewBase
    {
        /// <summary>
        /// Stays true until the first OnViewOpen, so channels and the group limit load only once
        /// and later opens keep the user's channel and group count.
        /// </summary>
        private bool _isFirstOpen = true;
        /// <summary>
        /// Starts as the default AppVersion value, so the reset in OnViewOpen runs on the first
        /// open unless Context.Version equals that default.
        /// </summary>
        AppVersion _lastVersion;
        /// <summary>
        /// Each password is set only by its own dialog and goes to Context.TargetPassword in
        /// OnNext. The text boxes hold only the dialog's SafeConnectionString, and the version
        /// reset clears the boxes but not these fields.
        /// </summary>
        string _localNewPassword;
        string _localExistPassword;
        string _legacyTargetPassword;

        public LocalDbSettingsView()
        {
            InitializeComponent();
        }

        public override string Header
        {
            get { return InstallerStrings.LocalDbSettingsViewHeader; }
        }

        public override void OnViewOpen()
        {
            // next view is last
            Navigator.SetNextView<InstallationCompletionView>(this);

            // Only SystemPlus offers channel and group count, and it hides the "use existing database"
            // option.
            if (Context.Version == AppVersion.SystemPlus)
            {
                rbtLocalExist.Visibility = Visibility.Collapsed;
                cmbChannels.Visibility = Visibility.Visible;
                spnGroupsNumber.Visibility = Visibility.Visible;
            }
            else
            {
                rbtLocalExist.Visibility = Visibility.Visible;
                cmbChannels.Visibility = Visibility.Collapsed;
                spnGroupsNumber.Visibility = Visibility.Collapsed;
            }

            // set channels and number of groups
            if (_isFirstOpen)
            {
                _isFirstOpen = false;

                // Preselect the first channel, because for SystemPlus OnNext reads the selected channel.
                cmbChannels.ItemsSource = Core.LoadChannels();
                cmbChannels.SelectedIndex = 0;

                // Установка ограничения групп
                spnGroupsNumber.MaxValue = Core.MaxGroupsCount;
                // Starts the spinner at its maximum, so a user who does not change it gets
                // Core.MaxGroupsCount groups.
                spnGroupsNumber.EditValue = Core.MaxGroupsCount;
            }

            // When the version changes, go back to "new database" and clear every path. If
            // rbtLocalExist stayed checked, a mode that SystemPlus hides could still be used.
            if (_lastVersion != Context.Version)
            {
                _lastVersion = Context.Version;
                rbtLocalNew.IsChecked = true;
                tbxLocalNewConn.Text = string.Empty;
                tbxLocalExistConn.Text = string.Empty;
                tbxLegacyPath.Text = string.Empty;
                tbxLegacyTargetConn.Text = string.Empty;
            }
        }

        /// <summary>
        /// Only the checked mode's values reach Context. With no mode checked, Context is left as
        /// it is, and a field such as LegacyDatabasePath is written only by the legacy branch.
        /// </summary>
        public override void OnNext()
        {
            if (rbtLocalNew.IsChecked == true)
            {
                Context.TargetConnectionString = tbxLocalNewConn.Text;
                Context.TargetPassword = _localNewPassword;
                if (Context.Version == AppVersion.SystemPlus)
                {
                    Context.GroupsNumber = Convert.ToInt32(spnGroupsNumber.EditValue);
                    // The cast expects LoadChannels to return Channel items. The first-channel
                    // preselection in OnViewOpen is what gives this a selected value.
                    Context.ChannelId = ((Channel)cmbChannels.SelectedItemValue).ChannelId;
                }
                else
                {
                    // Versions other than SystemPlus always get these fixed values, because the page
                    // collects neither setting for them.
                    Context.GroupsNumber = 0;
                    Context.ChannelId = 1;
                }
                Context.DbInstallationType = DbInstallationType.CreateNewDb;
            }
            else if (rbtLocalExist.IsChecked == true)
            {
                Context.TargetConnectionString = tbxLocalExistConn.Text;
                Context.TargetPassword = _localExistPassword;
                Context.DbInstallationType = DbInstallationType.UseExistingDb;
            }
            else if (rbtLegacy.IsChecked == true)
            {
                Context.LegacyDatabasePath = tbxLegacyPath.Text;
                Context.TargetConnectionString = tbxLegacyTargetConn.Text;
                Context.TargetPassword = _legacyTargetPassword;
                Context.DbInstallationType = DbInstallationType.MigrateFromLegacyDb;
            }
        }

        /// <summary>
        /// Only checks that the required text is not empty or whitespace. The connection itself is
        /// checked in each dialog's CustomCheckFunc. Legacy mode needs both a folder and a target,
        /// and with no mode checked this returns false.
        /// </summary>
        public override bool CanContinue
        {
            get
            {
                if (rbtLocalNew.IsChecked == true)
                {
                    return !String.IsNullOrWhiteSpace(tbxLocalNewConn.Text);
                }
                else if (rbtLocalExist.IsChecked == true)
                {
                    return !String.IsNullOrWhiteSpace(tbxLocalExistConn.Text);
                }
                else if (rbtLegacy.IsChecked == true)
                {
                    return !String.IsNullOrWhiteSpace(tbxLegacyPath.Text)
                           && !String.IsNullOrWhiteSpace(tbxLegacyTargetConn.Text);
                }
                return false;
            }
        }

        /// <summary>
        /// Opens the connection dialog for a new local database, starting from the last password
        /// entered. If the box is empty it starts in the default client folder, otherwise it starts
        /// from the current connection string.
        /// </summary>
        private void btnLocalNew_Click(object sender, RoutedEventArgs e)
        {
            var connDlg = ViewsHelper.CreateConnDialog();

            connDlg.ConnectionTypeChoices = ConnectionType.NewLocalDb;
            connDlg.Password = _localNewPassword;
            // The check returns a message when it fails and null when it passes, as the null test
            // in btnLocalExist_Click shows.
            connDlg.CustomCheckFunc = connSettings => ClientsHelper.CheckClientDirectory(connSettings.ConnectionString);

            if (String.IsNullOrEmpty(tbxLocalNewConn.Text))
            {
                connDlg.SetNewLocalDbFolder(ClientsHelper.DefaultClientDirectory);
            }
            else
            {
                connDlg.SafeConnectionString = tbxLocalNewConn.Text;
            }

            var dlgResult = connDlg.ShowDialog();
            // ShowDialog returns bool?, so "== true" treats both false and null as cancel, and the
            // old text and password stay.
            if (dlgResult == true)
            {
                tbxLocalNewConn.Text = connDlg.SafeConnectionString;
                _localNewPassword = connDlg.Password;
            }
        }

        private void btnLocalExist_Click(object sender, RoutedEventArgs e)
        {
            var connDlg = ViewsHelper.CreateConnDialog();

            connDlg.ConnectionTypeChoices = ConnectionType.UpgradeLocalDb;
            connDlg.Password = _localExistPassword;
            // The database version is checked first, and the client directory only if the version
            // check passes. For example, a database with the wrong version shows only the version
            // message.
            connDlg.CustomCheckFunc = connSettings =>
                                      {
                                          var errMsg = Core.CheckDatabaseVersion(connSettings);
                                          return (errMsg != null) ? errMsg : ClientsHelper.CheckClientDirectory(connSettings.ConnectionString);
                                      };

            if (String.IsNullOrEmpty(tbxLocalExistConn.Text))
            {
                connDlg.SetExistingLocalDbFolder(ClientsHelper.DefaultClientDirectory);
            }
            else
            {
                connDlg.SafeConnectionString = tbxLocalExistConn.Text;
            }

            var dlgResult = connDlg.ShowDialog();
            if (dlgResult == true)
            {
                tbxLocalExistConn.Text = connDlg.SafeConnectionString;
                _localExistPassword = connDlg.Password;
            }
        }

        /// <summary>
        /// The legacy source uses a plain WinForms folder picker with no password or check. Cancel
        /// leaves the old path in place.
        /// </summary>
        private void btnLegacyPathBrowse_Click(object sender, RoutedEventArgs e)
        {
            var folderDlg = new System.Windows.Forms.FolderBrowserDialog();
            var dlgResult = folderDlg.ShowDialog();
            if (dlgResult == System.Windows.Forms.DialogResult.OK)
            {
                tbxLegacyPath.Text = folderDlg.SelectedPath;
            }
        }

        /// <summary>
        /// The migration target uses the same NewLocalDb dialog as the new-database button but has
        /// its own text box and password, so the two modes don't overwrite each other.
        /// </summary>
        private void btnLegacyTargetChange_Click(object sender, RoutedEventArgs e)
        {
            var connDlg = ViewsHelper.CreateConnDialog();

            connDlg.ConnectionTypeChoices = ConnectionType.NewLocalDb;
            connDlg.Password = _legacyTargetPassword;
            connDlg.CustomCheckFunc = connSettings => ClientsHelper.CheckClientDirectory(connSettings.ConnectionString);

            if (String.IsNullOrEmpty(tbxLegacyTargetConn.Text))
            {
                connDlg.SetNewLocalDbFolder(ClientsHelper.DefaultClientDirectory);
            }
            else
            {
                connDlg.SafeConnectionString = tbxLegacyTargetConn.Text;
            }

            var dlgResult = connDlg.ShowDialog();
            if (dlgResult == true)
            {
                tbxLegacyTargetConn.Text = connDlg.SafeConnectionString;
                _legacyTargetPassword = connDlg.Password;
            }
        }

    }
}
