/*
 * Imports the user names from a client folder of an earlier installation into the currently open
 * client and saves that client through ClientsManager.
 */
using System.Data;
using System.Linq;
using ALROLIO.Common.Application;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.Migration
{
	public interface IMigrationService
	{
		void MigrateData(string legacyPath);
	}

	public class MigrationService : IMigrationService
	{
		private readonly IClientsManager _clientsManager;

		public MigrationService(IClientsManager clientsManager)
		{
			_clientsManager = clientsManager;
		}

		/// <summary>
		/// Adds the users of a client folder of an earlier installation to the current client.
		/// </summary>
		public void MigrateData(string legacyPath)
		{
			// The legacy path is always read as a local folder, and a missing or empty Client.xml
			// throws. The cast and AddUsers need a ClientsManager with an opened client; names
			// already present, ignoring case, are skipped.
			var legacy = ClientDatabase.Load(new ConnectionSettings { ConnectionString = legacyPath, LocalDatabaseMode = true })
				?? throw new BlException(string.Format(ClientsViewStrings.ClientNotFoundError, legacyPath));
			((ClientsManager)_clientsManager).AddUsers(legacy.Tables["Users"].Rows.Cast<DataRow>().Select(r => (string)r["Name"]));
		}
	}
}
