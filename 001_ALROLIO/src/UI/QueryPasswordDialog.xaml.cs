using System;
using System.Windows;
using ALROLIO.Localization.LocalizationFiles.Shell;

namespace ALROLIO.UI
{
	/// <summary>
	/// Asks for a password; OK closes the dialog only when CustomCheckPasswordFunc accepts it.
	/// </summary>
	public partial class QueryPasswordDialog
	{
		public QueryPasswordDialog()
		{
			InitializeComponent();
			btnOk.Content = ShellStrings.DXMessageBox_Ok;
			btnCancel.Content = ShellStrings.DXMessageBox_Cancel;
		}

		public Func<string, bool> CustomCheckPasswordFunc { get; set; }

		public void SetDialogTitle(string title) => Title = title;

		public void SetDialogText(string text) => tblText.Text = text;

		private void btnOk_Click(object sender, RoutedEventArgs e)
		{
			if (CustomCheckPasswordFunc(pwdPassword.Password))
				DialogResult = true;
		}
	}
}
