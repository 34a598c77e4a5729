/*
 * Wizard page for choosing how the database is set up: a new SQL database, an existing one,
 * migration from a local database, or migration from a legacy folder, picked by four radio
 * buttons. Each option has its own text boxes, filled through the shared connection dialog, while
 * the matching passwords are kept in private fields. CanContinue and OnNext test the radio buttons
 * in the same order. CanContinue only requires the selected option's text boxes to be non-blank,
 * and OnNext copies that option's values and its DbInstallationType into the shared Context.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using DevExpress.Xpf.Editors;
using ALROLIO.Common;
using ALROLIO.Common.Application;
using ALROLIO.HW.Data;
using ALROLIO.Localization.LocalizationFiles.Installer;
using ALROLIO.UI.Functionality.Clients;
using ALROLIO.UI.Functionality.Common.ChangeConnection;

namespace ALROLIO.InstallationShell.Views
{
	public partial class SqlServerDbSettingsView
	{
		/// <summary>
		/// Passwords returned by the connection dialog, one per connection box. Each is handed back
		/// to the dialog when that box is edited again and is copied to Context in OnNext. Each
		/// stays null until its dialog is accepted once.
		/// </summary>
		private string _sqlNewPassword;
		private string _sqlExistPassword;

		private string _localSourcePassword;
		private string _localTargetPassword;

		private string _legacyTargetPassword;

		/// <summary>
		/// Cleared on the first OnViewOpen, so later opens keep the user's channel and group
		/// choices instead of reloading and resetting them.
		/// </summary>
		private bool _isFirstOpen = true;

		#region ViewBase members

		public SqlServerDbSettingsView()
		{
			InitializeComponent();
		}

		public
			override string Header
		{
			get { return InstallerStrings.SqlServerDbSettingsViewHeader; }
		}

		public override void OnViewOpen()
		{
			// Runs on every open, outside the first-open block, so the next view is set again each
			// time this page is shown.
			Navigator.SetNextView<InstallationCompletionView>(this);

			if (_isFirstOpen)
			{
				_isFirstOpen = false;

				cmbChannels.ItemsSource = Core.LoadChannels();
				cmbChannels.SelectedIndex = 0;
				spnGroupsNumber.MaxValue = Core.MaxGroupsCount;
				spnGroupsNumber.EditValue = Core.MaxGroupsCount;
			}
		}

		public override void OnNext()
		{
			// IsChecked is a nullable bool, so comparing with true treats an indeterminate state
			// as unchecked. If no button is checked nothing is written to Context, and CanContinue
			// returns false in that case.
			if (rbtSqlNew.IsChecked == true)
			{
				Context.TargetConnectionString = tbxSqlNewConn.Text;
				Context.TargetPassword = _sqlNewPassword;
				// Group count and channel are collected only for a new database. The cast requires
				// the combo's selected value to be a Channel.
				Context.GroupsNumber = Convert.ToInt32(spnGroupsNumber.EditValue);
				Context.ChannelId = ((Channel)cmbChannels.SelectedItemValue).ChannelId;
				Context.DbInstallationType = DbInstallationType.CreateNewDb;
			}
			else if (rbtSqlExist.IsChecked == true)
			{
				// An existing database takes only the target connection and password, so
				// GroupsNumber and ChannelId keep whatever Context already holds.
				Context.TargetConnectionString = tbxSqlExistConn.Text;
				Context.TargetPassword = _sqlExistPassword;
				Context.DbInstallationType = DbInstallationType.UseExistingDb;
			}
			else if (rbtLocal.IsChecked == true)
			{
				Context.SourceConnectionString = tbxLocalSourceConn.Text;
				Context.SourcePassword = _localSourcePassword;
				Context.TargetConnectionString = tbxLocalTargetConn.Text;
				Context.TargetPassword = _localTargetPassword;
				Context.DbInstallationType = DbInstallationType.MigrateFromLocalDb;
			}
			else if (rbtLegacy.IsChecked == true)
			{
				Context.LegacyDatabasePath = tbxLegacyPath.Text;
				Context.TargetConnectionString = tbxLegacyTargetConn.Text;
				Context.TargetPassword = _legacyTargetPassword;
				Context.DbInstallationType = DbInstallationType.MigrateFromLegacyDb;
			}
		}

		public override bool CanContinue
		{
			get
			{
				// Checks only that the required text is not blank or whitespace. Passwords and
				// reachability are not tested here.
				if (rbtSqlNew.IsChecked == true)
				{
					return !string.IsNullOrWhiteSpace(tbxSqlNewConn.Text);
				}
				if (rbtSqlExist.IsChecked == true)
				{
					return !string.IsNullOrWhiteSpace(tbxSqlExistConn.Text);
				}
				if (rbtLocal.IsChecked == true)
				{
					return !string.IsNullOrWhiteSpace(tbxLocalSourceConn.Text) &&
						!string.IsNullOrWhiteSpace(tbxLocalTargetConn.Text);
				}
				if (rbtLegacy.IsChecked == true)
				{
					return !string.IsNullOrWhiteSpace(tbxLegacyPath.Text) &&
						!string.IsNullOrWhiteSpace(tbxLegacyTargetConn.Text);
				}
				return false;
			}
		}

		#endregion

		#region Events

		private void btnSqlNewChange_Click(object sender, RoutedEventArgs e)
		{
			// Each change handler follows one pattern: seed the dialog with the stored password
			// and the current text, then copy both back only when ShowDialog returns true.
			// Cancelling therefore leaves the box and the field untouched.
			var changeConnWindow = ViewsHelper.CreateConnDialog();

			changeConnWindow.ConnectionTypeChoices = ConnectionType.Network;
			changeConnWindow.Password = _sqlNewPassword;

			changeConnWindow.SafeConnectionString = tbxSqlNewConn.Text;

			var result = changeConnWindow.ShowDialog();
			if (result == true)
			{
				tbxSqlNewConn.Text = changeConnWindow.SafeConnectionString;
				_sqlNewPassword = changeConnWindow.Password;
			}
		}

		private void btnSqlExistChange_Click(object sender, RoutedEventArgs e)
		{
			var changeConnWindow = ViewsHelper.CreateConnDialog();

			changeConnWindow.ConnectionTypeChoices = ConnectionType.ExistingNetworkDb;
			changeConnWindow.Password = _sqlExistPassword;

			changeConnWindow.SafeConnectionString = tbxSqlExistConn.Text;

			var result = changeConnWindow.ShowDialog();
			if (result == true)
			{
				tbxSqlExistConn.Text = changeConnWindow.SafeConnectionString;
				_sqlExistPassword = changeConnWindow.Password;
			}
		}

		private void btnLocalSourceChange_Click(object sender, RoutedEventArgs e)
		{
			var changeConnWindow = ViewsHelper.CreateConnDialog();

			changeConnWindow.ConnectionTypeChoices = ConnectionType.ExistingLocalDb;
			changeConnWindow.Password = _localSourcePassword;

			// Only the local source dialog gets a custom check, which hands the dialog's
			// connection settings to Core.CheckDatabaseVersion.
			changeConnWindow.CustomCheckFunc = ( connSettings ) => Core.CheckDatabaseVersion( connSettings );

			// With an empty box the dialog starts from the default client folder instead of a
			// connection string. IsNullOrEmpty lets whitespace-only text through to the else
			// branch.
			if (string.IsNullOrEmpty(tbxLocalSourceConn.Text))
			{
				changeConnWindow.SetExistingLocalDbFolder(ClientsHelper.DefaultClientDirectory);
			}
			else
			{
				changeConnWindow.SafeConnectionString = tbxLocalSourceConn.Text;
			}

			var result = changeConnWindow.ShowDialog();
			if (result == true)
			{
				tbxLocalSourceConn.Text = changeConnWindow.SafeConnectionString;
				_localSourcePassword = changeConnWindow.Password;
			}
		}

		private void btnLocalTargetChange_Click(object sender, RoutedEventArgs e)
		{
			var changeConnWindow = ViewsHelper.CreateConnDialog();

			changeConnWindow.ConnectionTypeChoices = ConnectionType.Network;
			changeConnWindow.Password = _localTargetPassword;

			if (string.IsNullOrEmpty(tbxLocalTargetConn.Text))
			{
				changeConnWindow.SetNewLocalDbFolder(ClientsHelper.DefaultClientDirectory);
			}
			else
			{
				changeConnWindow.SafeConnectionString = tbxLocalTargetConn.Text;
			}

			var result = changeConnWindow.ShowDialog();
			if (result == true)
			{
				tbxLocalTargetConn.Text = changeConnWindow.SafeConnectionString;
				_localTargetPassword = changeConnWindow.Password;
			}
		}

		private void btnLegacyPathBrowse_Click(object sender, RoutedEventArgs e)
		{
			var folderBrowser = new FolderBrowserDialog();

			if (folderBrowser.ShowDialog() == DialogResult.OK)
			{
				tbxLegacyPath.Text = folderBrowser.SelectedPath;
			}
		}

		private void btnLegacyTargetChange_Click(object sender, RoutedEventArgs e)
		{
			var changeConnWindow = ViewsHelper.CreateConnDialog();

			changeConnWindow.ConnectionTypeChoices = ConnectionType.Network;
			changeConnWindow.Password = _legacyTargetPassword;

			if (string.IsNullOrEmpty(tbxLegacyTargetConn.Text))
			{
				changeConnWindow.SetNewLocalDbFolder(ClientsHelper.DefaultClientDirectory);
			}
			else
			{
				changeConnWindow.SafeConnectionString = tbxLegacyTargetConn.Text;
			}

			var result = changeConnWindow.ShowDialog();
			if (result == true)
			{
				tbxLegacyTargetConn.Text = changeConnWindow.SafeConnectionString;
				_legacyTargetPassword = changeConnWindow.Password;
			}
		}

		#endregion
	}
}
