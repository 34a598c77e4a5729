using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using ALROLIO.Localization.LocalizationFiles.UI;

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
	}
}
