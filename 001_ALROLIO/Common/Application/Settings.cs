using System;

namespace ALROLIO.Common.Application
{
	/// <summary>
	/// Where a client database is: in local mode ConnectionString is the client's folder, else a
	/// SQL Server connection string kept without its password.
	/// </summary>
	public interface IConnectionSettings
	{
		string ConnectionString { get; set; }
		string Password { get; set; }
		bool LocalDatabaseMode { get; set; }
	}

	public class ConnectionSettings : IConnectionSettings
	{
		public string ConnectionString { get; set; }
		public string Password { get; set; }
		public bool LocalDatabaseMode { get; set; }
	}

	public interface IInstallerSettings : IConnectionSettings
	{
		string Culture { get; set; }
		string Theme { get; set; }
		bool IsInstalled { get; set; }
		Guid InstallId { get; set; }
		Guid UserInstallId { get; set; }
	}
}
