using System;
using System.Windows;

namespace ALROLIO.Common.Modules.Interfaces
{
	public interface IUINotificationsService
	{
		void ShowError(string text);
		void ShowInformation(string text);
		/// <summary>
		/// Runs the action away from the UI thread behind a modal wait window; false when it threw.
		/// </summary>
		bool ShowWait(string text, Action action);
		bool RequireConfirmation(string text);
		MessageBoxResult RequireYNC(string text);
	}
}
