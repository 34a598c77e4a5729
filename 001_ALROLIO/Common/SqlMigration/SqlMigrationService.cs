/*
 * Copies a local client database into a SQL Server database that has no client yet, and can make
 * that target the installation's current database. The steps run in a fixed order: load and check
 * the source, refuse an occupied target, rewrite the password, save, then update the settings.
 */
using ALROLIO.Common.Application;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.SqlMigration
{
	public interface ISqlMigrationService
	{
		void MigrateData(string sourceConnectionString, string sourcePassword,
			string targetConnectionString, string targetPassword, bool switchToTarget);
	}

	public class SqlMigrationService : ISqlMigrationService
	{
		private readonly IInstallerSettings _installerSettings;

		public SqlMigrationService(IInstallerSettings installerSettings)
		{
			_installerSettings = installerSettings;
		}

		/// <summary>
		/// Copies a local client into a SQL Server database that has none, under the target
		/// password; with switchToTarget the program then works on the target.
		/// </summary>
		public void MigrateData(string sourceConnectionString, string sourcePassword,
			string targetConnectionString, string targetPassword, bool switchToTarget)
		{
			// The source is always read as a local folder, whatever the string holds.
			var source = new ConnectionSettings { ConnectionString = sourceConnectionString, Password = sourcePassword, LocalDatabaseMode = true };
			var target = new ConnectionSettings { ConnectionString = targetConnectionString, Password = targetPassword };
			var client = ClientDatabase.Load(source)
				?? throw new BlException(string.Format(ClientsViewStrings.ClientNotFoundError, sourceConnectionString));
			// A null password counts as empty, as in ClientsManager.
			if (ClientsManager.PasswordOf(client) != (sourcePassword ?? ""))
				throw new BlException(ClientsViewStrings.WrongClientPasswordError);
			// This check has to come before Save, because Save deletes the existing Client and
			// Users rows.
			if (ClientDatabase.Load(target) != null)
				throw new BlException(string.Format(ClientsViewStrings.ClientAlreadyExistsError, ClientDatabase.Location(target)));
			// Changes only the loaded copy; the source file keeps its old password.
			client.Tables["Client"].Rows[0]["Password"] = targetPassword ?? "";
			ClientDatabase.Save(target, client);
			if (!switchToTarget)
				return;
			// Reached only after a successful save, since a failed save throws before any setting
			// changes.
			_installerSettings.LocalDatabaseMode = false;
			_installerSettings.ConnectionString = targetConnectionString;
			_installerSettings.Password = targetPassword;
		}
	}
}
