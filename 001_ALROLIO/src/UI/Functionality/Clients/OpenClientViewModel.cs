using System.Windows;
using System.Windows.Input;
using ALROLIO.Common.Application;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Interfaces;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.ChangeConnection;
using ALROLIO.Versioning;
using Unity;

namespace ALROLIO.UI.Functionality.Clients
{
	/// <summary>
	/// Opens a client: the user's connection from the installer settings, or an existing database
	/// chosen in the connection dialog. Once one is open, the menu's other items open too.
	/// </summary>
	public class OpenClientViewModel : ViewModel
	{
		private IConnectionSettings _connection;

		public OpenClientViewModel()
		{
			ChangeConnectionCommand = new DelegateCommand<ConnectionType>(changeConnection, canChangeConnection);
			OpenCommand = new DelegateCommand(open);
		}

		[Dependency]
		public IInstallerSettings InstallerSettings { get; set; }

		[Dependency]
		public IClientsManager ClientsManager { get; set; }

		[Dependency]
		public IVersionStrategy VersionStrategy { get; set; }

		[Dependency]
		public IUINotificationsService UINotificationsService { get; set; }

		/// <summary>
		/// Shows an error's message with the notifications service.
		/// </summary>
		[Dependency]
		public IUiExceptionHandler ExceptionHandler { get; set; }

		/// <summary>
		/// Its parameter is ExistingLocalDb or ExistingNetworkDb.
		/// </summary>
		public ICommand ChangeConnectionCommand { get; }

		public ICommand OpenCommand { get; }

		public IConnectionSettings Connection
		{
			get { return _connection; }
			private set
			{
				_connection = value;
				OnPropertyChanged(nameof(Connection));
			}
		}

		public override void FunctionalityStarted()
		{
			Connection = InstallerSettings;
		}

		private bool canChangeConnection(ConnectionType type)
		{
			if (type == ConnectionType.ExistingNetworkDb)
				return VersionStrategy.IsSqlServerAvailable && ClientsHelper.IsSqlServerEnabled;
			return true;
		}

		private void changeConnection(ConnectionType type)
		{
			var connection = ClientsHelper.ChooseConnection(type, settings => ClientsManager.CheckClientVersion(settings, null));
			if (connection != null)
				Connection = connection;
		}

		/// <summary>
		/// As at start-up, a user who is not registered for the client and is not added ends the
		/// program.
		/// </summary>
		private void open()
		{
			try
			{
				ClientsManager.OpenClient(Connection, null);
			}
			catch (OpenClientException ex)
			{
				ExceptionHandler.HandleUiNotify(ex);
				return;
			}
			if (!ClientsManager.VerifyUsers(settingsProvider: InstallerSettings, confirmationHandler: UINotificationsService.RequireConfirmation))
				shutdown();
		}

		private static void shutdown()
		{
			Application.Current.Shutdown();
		}
	}
}
