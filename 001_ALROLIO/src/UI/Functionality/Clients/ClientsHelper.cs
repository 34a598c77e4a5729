using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using ALROLIO.Common.Application;
using ALROLIO.InstallationShell.Views;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Functionality.Common.ChangeConnection;

namespace ALROLIO.UI.Functionality.Clients
{
	public static class ClientsHelper
	{
		/// <summary>
		/// SQL Server databases can be used only where the SqlClient data provider is registered.
		/// </summary>
		public static bool IsSqlServerEnabled
		{
			get
			{
				return DbProviderFactories.GetFactoryClasses().Rows.Cast<DataRow>()
					.Any(row => (string)row["InvariantName"] == "System.Data.SqlClient");
			}
		}

		public static string DefaultClientDirectory
		{
			get
			{
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ALROLIO", "Clients");
			}
		}

		/// <summary>
		/// Null when a client database can be kept in the folder (it is created if missing);
		/// otherwise the error text.
		/// </summary>
		public static string CheckClientDirectory(string path)
		{
			try
			{
				if (!string.IsNullOrWhiteSpace(path) && Path.IsPathRooted(path))
				{
					Directory.CreateDirectory(path);
					return null;
				}
			}
			catch (Exception)
			{
				// it cannot be created
			}
			return string.Format(ClientsViewStrings.ClientDirectoryInvalidError, path);
		}

		/// <summary>
		/// Asks in the connection dialog for a client database of the given type, a local one
		/// starting in the default client folder; null when the user cancels.
		/// </summary>
		public static IConnectionSettings ChooseConnection(ConnectionType type, Func<IConnectionSettings, string> check)
		{
			var dialog = ViewsHelper.CreateConnDialog();
			dialog.ConnectionTypeChoices = type;
			dialog.CustomCheckFunc = check;
			if (type == ConnectionType.NewLocalDb)
				dialog.SetNewLocalDbFolder(DefaultClientDirectory);
			else if (type == ConnectionType.ExistingLocalDb)
				dialog.SetExistingLocalDbFolder(DefaultClientDirectory);
			if (dialog.ShowDialog() != true)
				return null;
			return new ConnectionSettings
			{
				ConnectionString = dialog.SafeConnectionString,
				Password = dialog.Password,
				LocalDatabaseMode = type != ConnectionType.ExistingNetworkDb
			};
		}
	}
}
