using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using ALROLIO.Common;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Modules.Interfaces;
using ALROLIO.Localization.LocalizationFiles.Shell;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// Message boxes on the UI thread, whichever thread asks.
	/// </summary>
	public class UINotificationsService : IUINotificationsService
	{
		public void ShowError(string text) => Show(text, MessageBoxButton.OK, MessageBoxImage.Error);

		public void ShowInformation(string text) => Show(text, MessageBoxButton.OK, MessageBoxImage.Information);

		public bool RequireConfirmation(string text) =>
			Show(text, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;

		public MessageBoxResult RequireYNC(string text) => Show(text, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

		/// <summary>
		/// The window cannot be closed before the action ends; an exception is logged and gives false.
		/// </summary>
		public bool ShowWait(string text, Action action)
		{
			Exception error = null;
			var finished = false;
			var window = new Window
			{
				Title = ShellStrings.ApplicationCaption,
				Content = new TextBlock { Text = text, Margin = new Thickness(24) },
				SizeToContent = SizeToContent.WidthAndHeight,
				ResizeMode = ResizeMode.NoResize,
				WindowStyle = WindowStyle.ToolWindow,
				WindowStartupLocation = WindowStartupLocation.CenterScreen,
				ShowInTaskbar = false
			};
			window.Closing += (s, e) => e.Cancel = !finished;
			window.ContentRendered += (s, e) => Task.Run(action).ContinueWith(t =>
			{
				error = t.Exception?.GetBaseException();
				window.Dispatcher.Invoke(() =>
				{
					finished = true;
					window.Close();
				});
			});
			using (CursorOverrider.Wait())
				window.ShowDialog();
			if (error == null)
				return true;
			ExceptionHelper.HandleLog(error);
			return false;
		}

		private static MessageBoxResult Show(string text, MessageBoxButton buttons, MessageBoxImage image) =>
			Application.Current.Dispatcher.Invoke(() => DXMessageBox.Show(text, ShellStrings.ApplicationCaption, buttons, image));
	}

	public class UiExceptionHandler : IUiExceptionHandler
	{
		public IUINotificationsService UINotificationsService { get; set; }

		public void HandleUiNotify(Exception ex) => UINotificationsService.ShowError(ex.Message);
	}
}
