/*
 * Builds the Prism/Unity container and decides which window the application opens. Prism's Run
 * builds the module catalog and registers shared services, then InitializeShell picks one path:
 * uninstall with -u, the installation wizard, the SQL migration window with -sqlm, or the main
 * window. For versions without client management, a password prompt and a database check must pass
 * before the main window gets its first page.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using AppVersion = ALROLIO.Versioning.AppVersion;

using CommonServiceLocator;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.UnityExtensions;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

using ALROLIO.AppServices;
using ALROLIO.Common;
using ALROLIO.Common.Application;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Modules;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Interfaces;
using ALROLIO.HW;
using ALROLIO.InstallationShell;
using ALROLIO.Localization;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.Migration;
using ALROLIO.Modularity;
using ALROLIO.Navigation;
using ALROLIO.SqlMigration;
using ALROLIO.SqlMigrationShell;
using ALROLIO.Versioning;

using ALROLIO.UI;
using ALROLIO.UI.Functionality.Common;
using ALROLIO.UI.Functionality.Clients;

namespace ALROLIO
{
	public class Bootstrapper : UnityBootstrapper
	{
		private readonly IEnumerable<string> _cmdArgs;
		private readonly App _application;

		public Bootstrapper(IEnumerable<string> cmdArgs, App application)
		{
			_cmdArgs = cmdArgs;
			_application = application;
			// Relative paths used from here on resolve against the application directory, not the
			// directory the process was started from.
			Directory.SetCurrentDirectory(DirectoryHelper.ApplicationDirectory);
		}

		/// <summary>
		/// UnityBootstrapper.Run calls InitializeShell only when CreateShell returns non-null, so a
		/// bare placeholder is returned; RunShell later replaces Shell with the real window.
		/// </summary>
		protected override DependencyObject CreateShell() => new DependencyObject();

		protected override IModuleCatalog CreateModuleCatalog()
		{
			// Modules come both from assemblies found in the version folder and from the
			// application configuration file.
			var catalog = new AggregateModuleCatalog();
			catalog.AddCatalog(new DirectoryModuleCatalog { ModulePath = DirectoryHelper.AlrolioVersionFolder });
			catalog.AddCatalog(new ConfigurationModuleCatalog());
			return catalog;
		}

		protected override void ConfigureContainer()
		{
			base.ConfigureContainer();

			// The instances built in App are registered so that ExceptionHelper and every resolved
			// component share one notification service and one exception handler; the other
			// services are container singletons.
			Container
				.RegisterInstance<IUINotificationsService>(_application.UINotificationsService, new ContainerControlledLifetimeManager())
				.RegisterInstance<IUiExceptionHandler>(_application.ExceptionHandler, new ContainerControlledLifetimeManager())
				.RegisterType<IHardwareEntry, HardwareEntry>(
					new ContainerControlledLifetimeManager())
				.RegisterType<IClientsManager, ClientsManager>(
					new ContainerControlledLifetimeManager())
				.RegisterType<IMigrationService, MigrationService>(
					new ContainerControlledLifetimeManager())
				.RegisterType<ISqlMigrationService, SqlMigrationService>(
					new ContainerControlledLifetimeManager());

			Installation.InstallerHelper.RegisterInstallerSettings(Container);
		}

		protected override void InitializeShell()
		{
			writeLogMessage("--------- Initialize shell begin");
			var installer = ServiceLocator.Current.GetInstance<InstallationCore>();
			// With -u the application uninstalls and exits before culture or theme is set and
			// without showing a window.
			if (_cmdArgs.Contains("-u"))
			{
				installer.Uninstall();
				Shutdown();
				return;
			}
			writeLogMessage("--------- before lang is set ---------------------");
			var settingsProvider = Container.Resolve<IInstallerSettings>();

			// Culture and theme are applied before any of the windows below is created.
			LangsManager.SetCurrentCulture(settingsProvider.Culture);
			writeLogMessage("--------- after lang is set ---------------------");

			writeLogMessage("--------- before theme is set ---------------------");

			UI.AppThemeManager.SetCurrentTheme(settingsProvider.Theme);
			
			writeLogMessage("--------- after theme is set ---------------------");


			SecurityHelper.Initialize();

			// A missing installation clears stored version data before the installation wizard
			// starts.
			if (!settingsProvider.IsInstalled)
			{
				installer.ClearVersionData();
				var instWindow = new InstallationMasterWindow();
				var instNavigator = new InstallationNavigator(instWindow);
				instNavigator.Reset();
				RunShell(instWindow);
				return;
			}
			// Differing install ids rerun the wizard with the version marked initialized and
			// without clearing version data.
			if (settingsProvider.InstallId != settingsProvider.UserInstallId)
			{
				var instWindow = new InstallationMasterWindow();
				var instNavigator = new InstallationNavigator(instWindow) { IsVersionInitialized = true };
				instNavigator.Reset();
				RunShell(instWindow);
				return;
			}

			writeLogMessage("--------- before initialize modules ---------------------");
			InitializeModules();

			writeLogMessage("--------- after initialize modules ---------------------");
			if (_cmdArgs.Contains("-sqlm"))
			{
				// The migration window opens only when SQL Server is enabled and the version
				// strategy reports it available; otherwise the error is shown and the application
				// exits.
				if (!ClientsHelper.IsSqlServerEnabled || !Container.Resolve<IVersionStrategy>().IsSqlServerAvailable)
				{
					Shutdown(Localization.LocalizationFiles.Shell.ShellStrings.DataSourceConfiguratorUnavailableError);
					return;
				}
				RunShell(ServiceLocator.Current.GetInstance<SqlMigrationWindow>());
				return;
			}

			writeLogMessage("--------- before shell actions ---------------------");
			var shell = (MainWindow) createShellInstance();
			RunShell(shell);

			writeLogMessage("--------- after shell actions ---------------------");
			
			if (!Container.Resolve<IVersionStrategy>().IsClientManagementAvailable)
			{
				var passwordDialog = new QueryPasswordDialog();
				passwordDialog.SetDialogTitle(ShellStrings.EnterDbPasswordDialogTitle);
				passwordDialog.SetDialogText(ShellStrings.EnterDbPasswordDialogText);
				passwordDialog.Owner = shell;
				// A wrong password shows an error and returns false to the dialog; if ShowDialog
				// then does not return true, the application shuts down.
				passwordDialog.CustomCheckPasswordFunc = pwd =>
				{
					if (Container.Resolve<IClientsManager>().VerifyClientPassword(settingsProvider, pwd))
						return true;
					Container.Resolve<IUINotificationsService>().ShowError(Localization.LocalizationFiles.Shell.ShellStrings.IncorrectPasswordError);
					return false;
				};

				if (passwordDialog.ShowDialog() != true)
				{
					Shutdown();
					return;
				}

				string error = null;
				bool success = false;
				// The application exits when ShowWait returns false or InitializeDatabase fails;
				// error stays null, so no message is shown, unless an OpenClientException supplied
				// it.
				if (!Container.Resolve<IUINotificationsService>().ShowWait(ShellStrings.DbVerificationText,
					() => 
					{
					writeLogMessage("--------- before init database ---------------------");

						success = InitializeDatabase(out error);

						writeLogMessage("--------- after init database ---------------------");

					}) || !success)
				{

					Shutdown(error);
					return;
				}
			}
			shell.Initialize();
			shell.InitFirstPage(Container.Resolve<INavigationService>());

			writeLogMessage("--------- InitializeShell end");
	}

		private void writeLogMessage(string message)
		{
		}

		/// <summary>
		/// Opens the current client and verifies its users, letting the notification service ask
		/// for confirmation. An OpenClientException becomes the error text, a failed verification
		/// returns false with no text, and other exceptions propagate.
		/// </summary>
		private bool InitializeDatabase(out string error)
		{
			error = null;
			try
			{
				var settingsProvider = Container.Resolve<IInstallerSettings>();
				var clientsManager = Container.Resolve<IClientsManager>();
				var UINotificationsService = Container.Resolve<IUINotificationsService>();
				
				clientsManager.OpenCurrentClient();

				if (!clientsManager.VerifyUsers(settingsProvider: settingsProvider, confirmationHandler: UINotificationsService.RequireConfirmation))
					return false;
			}
			catch (OpenClientException ex)
			{
				error = ex.Message;
				return false;
			}
			return true;
		}

		private void RunShell(DependencyObject shell)
		{
			// This replaces the invisible startup window as the application's main window.
			Shell = shell;

			System.Windows.Application.Current.MainWindow = (Window)Shell;
			System.Windows.Application.Current.MainWindow.Show();
		}

		private void Shutdown(string errorMessage = null)
		{
			if (!string.IsNullOrEmpty(errorMessage))
				Container.Resolve<IUINotificationsService>().ShowError(errorMessage);
			System.Windows.Application.Current.Shutdown();
		}

		private DependencyObject createShellInstance()
		{
			MainWindow mainWindow = ServiceLocator.Current.GetInstance<MainWindow>();
			Versioning.IVersionStrategy versionStrategy = Container.Resolve<Versioning.IVersionStrategy>();
			mainWindow.Title = string.Format("{0} - {1}", ShellStrings.ApplicationCaption, VersionHelper.GetVersionString(versionStrategy));

			//---------- Register navigation service -----------
			Container.RegisterType<INavigationService, NavBarNavigationService>(
				new ContainerControlledLifetimeManager(),
				new InjectionConstructor(mainWindow));

			// ------------------- Region manager stuff ------------
			RegionManager.SetRegionManager(mainWindow, Container.Resolve<IRegionManager>());
			// The navigation service is a singleton bound to this window. The region manager is
			// attached before UpdateRegions so the window's regions are registered before the
			// navigation initializer builds the main menu.
			RegionManager.UpdateRegions();

			// Create main menu
			Container.Resolve<NavigationInitializer>().InitNavigation();

			return mainWindow;
		}
	}
}
