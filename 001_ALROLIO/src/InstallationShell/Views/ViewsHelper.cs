/*
 * Builds connection dialogs from the service locator and sets the application's main window as
 * their owner before returning them.
 */
using System.Windows;
using CommonServiceLocator;
using ALROLIO.UI.Functionality.Common.ChangeConnection;

namespace ALROLIO.InstallationShell.Views
{
	public static class ViewsHelper
	{
		public static ChangeConnectionDialog CreateConnDialog()
		{
			var connDialog = ServiceLocator.Current.GetInstance<ChangeConnectionDialog>();
			connDialog.Owner = Application.Current.MainWindow;

			return connDialog;
		}
	}
}
