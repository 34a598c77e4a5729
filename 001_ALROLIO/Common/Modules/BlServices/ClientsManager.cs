using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ALROLIO.Common.Application;
using ALROLIO.Common.Exceptions;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Versioning;
using Unity;

namespace ALROLIO.Common.Modules.BlServices
{
	public interface IClientsManager
	{
		bool IsClientInitialized { get; }
		int MaxGroupsCount { get; }
		string GetCurrentClientLocation();
		void OpenCurrentClient();
		bool VerifyUsers(IInstallerSettings settingsProvider, Func<string, bool> confirmationHandler);
		bool VerifyClientPassword(IConnectionSettings settings, string password);
		string CheckClientVersion(IConnectionSettings settings, IVersionStrategy strategy);
		void GenerateClient(IConnectionSettings settings, byte channelId, int groupsNumber, bool overwrite);
		void OpenClient(IConnectionSettings settings, IVersionStrategy strategy);
	}

	/// <summary>
	/// A client database cannot be opened; the message says why.
	/// </summary>
	public class OpenClientException : BlException
	{
		public OpenClientException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Creates and opens client databases and keeps the one open as the current client. A null
	/// strategy means the edition registered in the container.
	/// </summary>
	public class ClientsManager : IClientsManager
	{
		private const int GroupsLimit = 32;

		private readonly IUnityContainer _container;
		private IConnectionSettings _settings;
		private DataSet _client;

		public ClientsManager(IUnityContainer container)
		{
			_container = container;
		}

		public bool IsClientInitialized => _client != null;

		public int MaxGroupsCount => GroupsLimit;

		public string GetCurrentClientLocation() => ClientDatabase.Location(_settings);

		public void OpenCurrentClient()
		{
			OpenClient(_container.Resolve<IInstallerSettings>(), null);
		}

		public void OpenClient(IConnectionSettings settings, IVersionStrategy strategy)
		{
			var client = ClientDatabase.Load(settings);
			var error = client == null ? NotFoundError(settings)
				: VersionError(client, strategy)
				?? (PasswordOf(client) == (settings.Password ?? "") ? null : ClientsViewStrings.WrongClientPasswordError);
			if (error != null)
				throw new OpenClientException(error);
			_settings = settings;
			_client = client;
		}

		public string CheckClientVersion(IConnectionSettings settings, IVersionStrategy strategy)
		{
			var client = ClientDatabase.Load(settings);
			return client == null ? NotFoundError(settings) : VersionError(client, strategy);
		}

		public bool VerifyClientPassword(IConnectionSettings settings, string password)
		{
			var client = ClientDatabase.Load(settings);
			return client != null && PasswordOf(client) == (password ?? "");
		}

		/// <summary>
		/// True when the Windows user is one of the current client's users, or is added to them
		/// once the confirmation handler agrees.
		/// </summary>
		public bool VerifyUsers(IInstallerSettings settingsProvider, Func<string, bool> confirmationHandler)
		{
			var user = Environment.UserName;
			if (UserNames().Contains(user, StringComparer.OrdinalIgnoreCase))
				return true;
			if (!confirmationHandler(string.Format(ClientsViewStrings.AddCurrentUserQuestion, user)))
				return false;
			AddUsers(new[] { user });
			return true;
		}

		/// <summary>
		/// Creates the client database and makes it the current client. Without overwrite an
		/// existing client there is kept and a BlException says so.
		/// </summary>
		public void GenerateClient(IConnectionSettings settings, byte channelId, int groupsNumber, bool overwrite)
		{
			if (!overwrite && ClientDatabase.Load(settings) != null)
				throw new BlException(string.Format(ClientsViewStrings.ClientAlreadyExistsError, ClientDatabase.Location(settings)));
			var client = ClientDatabase.Create();
			client.Tables["Client"].Rows.Add(
				_container.Resolve<IVersionStrategy>().CurrentVersion.ToString(), channelId, groupsNumber, settings.Password ?? "");
			client.Tables["Users"].Rows.Add(Environment.UserName);
			ClientDatabase.Save(settings, client);
			_settings = settings;
			_client = client;
		}

		/// <summary>
		/// Adds to the current client those of the names it does not have yet, and saves it.
		/// </summary>
		internal void AddUsers(IEnumerable<string> names)
		{
			var users = _client.Tables["Users"];
			foreach (var name in names.Except(UserNames(), StringComparer.OrdinalIgnoreCase).ToList())
				users.Rows.Add(name);
			ClientDatabase.Save(_settings, _client);
		}

		private IEnumerable<string> UserNames() =>
			_client.Tables["Users"].Rows.Cast<DataRow>().Select(r => (string)r["Name"]);

		private string VersionError(DataSet client, IVersionStrategy strategy)
		{
			var version = (strategy ?? _container.Resolve<IVersionStrategy>()).CurrentVersion.ToString();
			return (string)client.Tables["Client"].Rows[0]["Version"] == version ? null : ClientsViewStrings.ClientVersionMismatchError;
		}

		internal static string PasswordOf(DataSet client) => client.Tables["Client"].Rows[0]["Password"] as string ?? "";

		private static string NotFoundError(IConnectionSettings settings) =>
			string.Format(ClientsViewStrings.ClientNotFoundError, ClientDatabase.Location(settings));
	}
}
