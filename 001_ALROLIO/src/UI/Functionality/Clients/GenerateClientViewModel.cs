using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ALROLIO.Common.Application;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.HW;
using ALROLIO.HW.Data;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.ChangeConnection;
using Unity;

namespace ALROLIO.UI.Functionality.Clients
{
	/// <summary>
	/// Creates a client in a new local database folder, on one of the adapter's channels and with
	/// a number of lock groups. The new client is then the open one.
	/// </summary>
	public class GenerateClientViewModel : ViewModel
	{
		private IConnectionSettings _connection;

		public GenerateClientViewModel()
		{
			ChangeConnectionCommand = new DelegateCommand(changeConnection);
			GenerateCommand = new DelegateCommand(generate, () => Connection != null);
		}

		[Dependency]
		public IClientsManager ClientsManager { get; set; }

		[Dependency]
		public IHardwareEntry HardwareEntry { get; set; }

		/// <summary>
		/// Shows an error's message with the notifications service.
		/// </summary>
		[Dependency]
		public IUiExceptionHandler ExceptionHandler { get; set; }

		public ICommand ChangeConnectionCommand { get; }

		public ICommand GenerateCommand { get; }

		public IConnectionSettings Connection
		{
			get { return _connection; }
			private set
			{
				_connection = value;
				OnPropertyChanged(nameof(Connection));
			}
		}

		public IList<Channel> Channels => HardwareEntry.Channels;

		public Channel Channel { get; set; }

		public IEnumerable<int> GroupsNumbers => Enumerable.Range(0, ClientsManager.MaxGroupsCount + 1);

		public int GroupsNumber { get; set; }

		/// <summary>
		/// As in the installation wizard, the first channel and the largest number of groups are
		/// preselected.
		/// </summary>
		public override void FunctionalityStarted()
		{
			Channel = Channels.First();
			GroupsNumber = ClientsManager.MaxGroupsCount;
			OnPropertyChanged(nameof(Channel));
			OnPropertyChanged(nameof(GroupsNumber));
		}

		private void changeConnection()
		{
			var connection = ClientsHelper.ChooseConnection(ConnectionType.NewLocalDb,
				settings => ClientsHelper.CheckClientDirectory(settings.ConnectionString));
			if (connection != null)
				Connection = connection;
		}

		/// <summary>
		/// An existing client in the folder is kept, and the error says so.
		/// </summary>
		private void generate()
		{
			try
			{
				ClientsManager.GenerateClient(Connection, Channel.ChannelId, GroupsNumber, false);
			}
			catch (BlException ex)
			{
				ExceptionHandler.HandleUiNotify(ex);
			}
		}
	}
}
