using System;
using System.IO;
using System.Windows;
using ALROLIO.Common;
using ALROLIO.Common.Application;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.HW;
using ALROLIO.Installation;
using ALROLIO.InstallationShell;
using ALROLIO.Localization.LocalizationFiles.Installer;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Migration;
using ALROLIO.Modularity;
using ALROLIO.SqlMigration;
using ALROLIO.UI.Functionality.Clients;
using ALROLIO.Versioning;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.UnityExtensions;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace ALROLIO.Tests
{
	/// <summary>
	/// The wizard's work through InstallationCore, joined as the program joins it, and the client it
	/// installs opened from the main window. The tests share the version folder and the registry,
	/// so they stay in this one class and run in turn.
	/// </summary>
	public class InstallationTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "alrolio-app-" + Guid.NewGuid());

		public void Dispose()
		{
			if (Directory.Exists(_folder))
				Directory.Delete(_folder, true);
		}

		private static IInstallerSettings Settings => ServiceLocator.Current.GetInstance<IInstallerSettings>();

		private string Client(string name) => Path.Combine(_folder, name);

		/// <summary>
		/// The context as the language, version check and local database pages fill it.
		/// </summary>
		private static InstallationContext Local(DbInstallationType type, string target) => new InstallationContext
		{
			CultureName = "de-DE",
			Version = AppVersion.System,
			IsLocalMode = true,
			ChannelId = 1,
			DbInstallationType = type,
			TargetConnectionString = target,
			TargetPassword = "secret"
		};

		/// <summary>
		/// A start up to the wizard: not installed, the version folder is emptied first; installed,
		/// the edition module comes from it.
		/// </summary>
		private static InstallationCore Wizard(InstallationContext context, bool installed)
		{
			if (!installed)
				new InstallationCore().ClearVersionData();
			new TestBootstrapper().Run();
			var core = ServiceLocator.Current.GetInstance<InstallationCore>();
			core.Context = context;
			return core;
		}

		[Fact]
		public void Install_NewLocalDb_WritesEditionClientAndSettings()
		{
			var core = Wizard(Local(DbInstallationType.CreateNewDb, Client("new")), false);
			core.Install(false);

			Assert.True(File.Exists(Path.Combine(DirectoryHelper.AlrolioVersionFolder, "Version.dll")));
			Assert.Equal(AppVersion.System, core.GetVersion());
			Assert.Equal((true, "de-DE", Client("new"), true),
				(Settings.IsInstalled, Settings.Culture, Settings.ConnectionString, Settings.LocalDatabaseMode));
			Assert.Null(ServiceLocator.Current.GetInstance<IClientsManager>().CheckClientVersion(Settings, null));
			Assert.NotEqual(Guid.Empty, Settings.InstallId);
			Assert.Equal(Settings.InstallId, Settings.UserInstallId);
		}

		[Fact]
		public void SecondUser_OpensExistingLocalDb_WithEditionAndInstallIdKept()
		{
			Wizard(Local(DbInstallationType.CreateNewDb, Client("shared")), false).Install(false);
			var installId = Settings.InstallId;
			Settings.UserInstallId = Guid.Empty;

			var core = Wizard(Local(DbInstallationType.UseExistingDb, Client("shared")), true);
			core.Install(true);

			Assert.Equal(AppVersion.System, core.GetVersion());
			Assert.Equal((installId, installId, Client("shared")), (Settings.InstallId, Settings.UserInstallId, Settings.ConnectionString));
		}

		[Fact]
		public void Install_FromLegacyFolder_TakesOverItsUsers()
		{
			Directory.CreateDirectory(Client("legacy"));
			File.WriteAllText(Path.Combine(Client("legacy"), "Client.xml"), "<ClientDatabase><Client><Version>System</Version>" +
				"<ChannelId>1</ChannelId><GroupsNumber>0</GroupsNumber><Password /></Client><Users><Name>legacy-user</Name></Users></ClientDatabase>");
			var context = Local(DbInstallationType.MigrateFromLegacyDb, Client("migrated"));
			context.LegacyDatabasePath = Client("legacy");

			Wizard(context, false).Install(false);

			Assert.Contains("legacy-user", File.ReadAllText(Path.Combine(Client("migrated"), "Client.xml")));
		}

		[Fact]
		public void Uninstall_EmptiesVersionFolder()
		{
			var core = Wizard(Local(DbInstallationType.CreateNewDb, Client("removed")), false);
			core.Install(false);

			core.Uninstall();

			Assert.Empty(Directory.GetFileSystemEntries(DirectoryHelper.AlrolioVersionFolder));
			Assert.False(Settings.IsInstalled);
		}

		[Fact]
		public void CheckVersion_WithoutDongle_IsNull()
		{
			Assert.Null(Wizard(new InstallationContext(), false).CheckVersion());
		}

		[Theory]
		[InlineData(DbInstallationType.CreateNewDb)]
		[InlineData(DbInstallationType.UseExistingDb)]
		public void FailingDbStep_ReachesCompletionAsBlExceptionWithStepMessage(DbInstallationType type)
		{
			var context = Local(type, "not a connection string");
			context.IsLocalMode = false;

			var error = Assert.Throws<BlException>(() => Wizard(context, true).Install(true));

			Assert.Equal(type == DbInstallationType.CreateNewDb ? InstallerStrings.CreateNewDbErrorMessage
				: InstallerStrings.UseExistingDbErrorMessage, error.Message);
		}

		/// <summary>
		/// The main window's first page for System on the next start: the user's connection is
		/// opened through OpenClientViewModel. With a password the client does not have, nothing
		/// is opened and the message goes to the UI exception handler, which shows it with the
		/// notifications service.
		/// </summary>
		[Fact]
		public void OpenClient_WrongPassword_ShowsErrorAndOpensNothing()
		{
			Wizard(Local(DbInstallationType.CreateNewDb, Client("open")), false).Install(false);
			Settings.Password = "wrong";
			new TestBootstrapper().Run();
			var shown = new ShownErrors();
			// Unity cannot build a view model here: looking for injection methods, it reads
			// ViewModel.RegisterButtonsControl, whose WPF Control does not load under Mono. So the
			// properties are set from the container as Unity sets them; no notifications service
			// loads without WPF either.
			var viewModel = new OpenClientViewModel
			{
				InstallerSettings = Settings,
				ClientsManager = ServiceLocator.Current.GetInstance<IClientsManager>(),
				VersionStrategy = ServiceLocator.Current.GetInstance<IVersionStrategy>(),
				ExceptionHandler = shown
			};

			viewModel.FunctionalityStarted();
			viewModel.OpenCommand.Execute(null);

			Assert.False(viewModel.ClientsManager.IsClientInitialized);
			Assert.Equal(ClientsViewStrings.WrongClientPasswordError, shown.Error.Message);
		}

		private class ShownErrors : IUiExceptionHandler
		{
			public Exception Error { get; private set; }

			public void HandleUiNotify(Exception ex) => Error = ex;
		}

		/// <summary>
		/// Bootstrapper's container and catalog without its windows and UI services.
		/// </summary>
		private class TestBootstrapper : UnityBootstrapper
		{
			protected override DependencyObject CreateShell() => null;

			protected override IModuleCatalog CreateModuleCatalog()
			{
				var catalog = new AggregateModuleCatalog();
				catalog.AddCatalog(new DirectoryModuleCatalog { ModulePath = DirectoryHelper.AlrolioVersionFolder });
				catalog.AddCatalog(new ConfigurationModuleCatalog());
				return catalog;
			}

			protected override void ConfigureContainer()
			{
				base.ConfigureContainer();
				Container
					.RegisterType<IHardwareEntry, HardwareEntry>(new ContainerControlledLifetimeManager())
					.RegisterType<IClientsManager, ClientsManager>(new ContainerControlledLifetimeManager())
					.RegisterType<IMigrationService, MigrationService>(new ContainerControlledLifetimeManager())
					.RegisterType<ISqlMigrationService, SqlMigrationService>(new ContainerControlledLifetimeManager());
				InstallerHelper.RegisterInstallerSettings(Container);
			}
		}
	}
}
