using System;
using System.Windows;
using System.Windows.Forms;
using ALROLIO.Common;
using ALROLIO.Common.Application;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.UI.Functionality.Common.ChangeConnection
{
	/// <summary>
	/// Asks for a client folder (local types) or a SQL Server connection string without its
	/// password, and the password. OK closes only when CustomCheckFunc finds no error.
	/// </summary>
	public partial class ChangeConnectionDialog
	{
		private ConnectionType _connectionType;

		public ChangeConnectionDialog()
		{
			InitializeComponent();
			Title = tblConnection.Text = ClientsViewStrings.ConnectionCaption;
			tblPassword.Text = ClientsViewStrings.PasswordCaption;
			btnOk.Content = ShellStrings.DXMessageBox_Ok;
			btnCancel.Content = ShellStrings.DXMessageBox_Cancel;
		}

		public ConnectionType ConnectionTypeChoices
		{
			get { return _connectionType; }
			set
			{
				_connectionType = value;
				btnBrowse.Visibility = IsLocal ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		public string Password
		{
			get { return pwdPassword.Password; }
			set { pwdPassword.Password = value ?? string.Empty; }
		}

		public string SafeConnectionString
		{
			get { return tbxConnection.Text.Trim(); }
			set { tbxConnection.Text = value; }
		}

		/// <summary>
		/// Returns the error text for the entered settings, or null when they can be used.
		/// </summary>
		public Func<IConnectionSettings, string> CustomCheckFunc { get; set; }

		public void SetNewLocalDbFolder(string path) => SafeConnectionString = path;

		public void SetExistingLocalDbFolder(string path) => SafeConnectionString = path;

		private bool IsLocal => _connectionType <= ConnectionType.ExistingLocalDb || _connectionType == ConnectionType.Source;

		private void btnBrowse_Click(object sender, RoutedEventArgs e)
		{
			using (var dialog = new FolderBrowserDialog { SelectedPath = SafeConnectionString })
			{
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					SafeConnectionString = dialog.SelectedPath;
			}
		}

		private void btnOk_Click(object sender, RoutedEventArgs e)
		{
			var settings = new ConnectionSettings
			{
				ConnectionString = SafeConnectionString,
				Password = Password,
				LocalDatabaseMode = IsLocal
			};
			string error;
			using (CursorOverrider.Wait())
				error = CustomCheckFunc?.Invoke(settings);
			if (error == null)
				DialogResult = true;
			else
				tblError.Text = error;
		}
	}
}
