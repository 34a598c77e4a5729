/*
 * Starts the WPF application. OnStartup creates the UI notification service and the exception
 * handler, gives the handler to the static ExceptionHelper and hooks unhandled AppDomain
 * exceptions. It shows a splash screen only when no command-line arguments are given, then runs
 * the Bootstrapper, which reads these two properties back when filling the container.
 */
using System;
using System.Windows;

using ALROLIO.UI.Common;
using ALROLIO.Common.Logging;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Modules.Interfaces;

namespace ALROLIO
{
	public partial class App : Application
	{
		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			var ex = e.ExceptionObject as Exception;
			if (ex != null)
				ExceptionHelper.HandleUiNotify(ex);
			// Every unhandled AppDomain exception ends the application; it is shown to the user
			// first only when the object is an Exception.
			Application.Current.Shutdown();
		}

		internal IUiExceptionHandler ExceptionHandler { get; private set; }
		internal IUINotificationsService UINotificationsService { get; private set; }

		protected override void OnStartup(StartupEventArgs e)
		{
			// With explicit shutdown the process keeps running while windows are swapped or
			// closed, until Application.Shutdown is called.
			Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;

			new Window
			{
				AllowsTransparency = true,
				Background = System.Windows.Media.Brushes.Transparent,
				WindowStyle = WindowStyle.None,
				Top = 0,
				Left = 0,
				Width = 1,
				Height = 1,
				ShowInTaskbar = false
			}.Show();

			UINotificationsService = new UINotificationsService();

			ExceptionHandler = new UiExceptionHandler { UINotificationsService = UINotificationsService };
			ExceptionHelper.UiExceptionHandler = ExceptionHandler;

			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

			Logger.LogMessage("Application started ---------");
			if (e.Args.Length == 0)
			{
				var splash = new SplashScreen("Resources/Images/Splash.png");
				splash.Show(true);
			}
			Logger.LogMessage("--------- Before OnStartup ---------");
			base.OnStartup(e);
			Logger.LogMessage("--------- After OnStartup ---------");
			Logger.LogMessage("--------- Before bootstrapper is created ---------");
			var bootstrapper = new Bootstrapper(e.Args, this);
			Logger.LogMessage("--------- After bootstrapper is created ---------");
			bootstrapper.Run();
			Logger.LogMessage("--------- After bootstrapper is run ---------");
		}
	}
}
