using System;
using System.Data;
using System.IO;
using System.Linq;
using ALROLIO.Common.Application;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Migration;
using ALROLIO.Versioning;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace ALROLIO.Common.Tests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own pair of Guid-named
	/// folders, and Dispose removes them afterwards.
	/// </summary>
	public class ClientsTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "alrolio-client-" + Guid.NewGuid());
		private readonly string _legacyFolder = Path.Combine(Path.GetTempPath(), "alrolio-legacy-" + Guid.NewGuid());

		public void Dispose()
		{
			// Where(Directory.Exists) skips a folder the test never created, since
			// Directory.Delete throws on a missing folder.
			foreach (var folder in new[] { _folder, _legacyFolder }.Where(Directory.Exists))
				Directory.Delete(folder, true);
		}

		/// <summary>
		/// A container joined as Bootstrapper and InstallationCore join it, with the Light edition.
		/// </summary>
		private static IUnityContainer Container(IInstallerSettings settings = null) =>
			new UnityContainer()
				.RegisterType<IClientsManager, ClientsManager>(new ContainerControlledLifetimeManager())
				.RegisterType<IMigrationService, MigrationService>(new ContainerControlledLifetimeManager())
				.RegisterType(typeof(IVersionStrategy), typeof(LightVersionStrategy))
				.RegisterInstance(settings ?? TestRegistry.Settings("clients"));

		/// <summary>
		/// Every call builds a new container, so two calls never share a manager instance; what one
		/// call leaves behind reaches the next only through the files in the client folder.
		/// </summary>
		private static IClientsManager Manager() => Container().Resolve<IClientsManager>();

		/// <summary>
		/// In local mode ConnectionString is the client folder itself, which is why the expected
		/// messages below format _folder into them.
		/// </summary>
		private ConnectionSettings Local(string password, string folder = null) =>
			new ConnectionSettings { ConnectionString = folder ?? _folder, Password = password, LocalDatabaseMode = true };

		/// <summary>
		/// A client folder as an earlier installation left it.
		/// </summary>
		private static void WriteClient(string folder, params string[] users)
		{
			Directory.CreateDirectory(folder);
			// The edition is written as Light to match the LightVersionStrategy that Container
			// registers, and the password as "pw", so Local("pw") opens it; each user name becomes
			// one Users element, e.g. ("anna", "bob") gives two rows.
			File.WriteAllText(Path.Combine(folder, "Client.xml"),
				"<ClientDatabase><Client><Version>Light</Version><ChannelId>2</ChannelId><GroupsNumber>0</GroupsNumber>" +
				"<Password>pw</Password></Client>" + string.Concat(users.Select(u => $"<Users><Name>{u}</Name></Users>")) +
				"</ClientDatabase>");
		}

		private static string[] Users(string folder)
		{
			var data = new DataSet();
			data.ReadXml(Path.Combine(folder, "Client.xml"));
			// Names come back in document order; a file with no Users element has no Users table,
			// and this line then fails.
			return data.Tables["Users"].Rows.Cast<DataRow>().Select(r => (string)r["Name"]).ToArray();
		}

		[Fact]
		public void InstalledClient_OpensAtStartUp()
		{
			var settings = TestRegistry.Settings("startup");
			// The client is generated with a separate "startup" settings object, which is then
			// pointed at the new folder, so the second container starts from settings that already
			// name an existing client.
			Container(settings).Resolve<IClientsManager>().GenerateClient(Local("pw"), 3, 5, false);
			settings.LocalDatabaseMode = true;
			settings.ConnectionString = _folder;
			settings.Password = "pw";

			var manager = Container(settings).Resolve<IClientsManager>();
			Assert.True(manager.VerifyClientPassword(settings, "pw"));
			Assert.False(manager.VerifyClientPassword(settings, "other"));
			manager.OpenCurrentClient();
			// The callback throws if it is called, so this only passes if VerifyUsers returns true
			// without asking any question.
			Assert.True(manager.VerifyUsers(settings, q => throw new InvalidOperationException(q)));
			Assert.Equal(_folder, manager.GetCurrentClientLocation());
		}

		[Fact]
		public void GenerateClient_ReplacesAnExistingClientOnlyWhenAsked()
		{
			Manager().GenerateClient(Local("old"), 1, 0, false);

			// The second call leaves the overwrite flag off, so it must refuse; opening with "old"
			// afterwards shows the refused call left the first client in place.
			var ex = Assert.Throws<BlException>(() => Manager().GenerateClient(Local("new"), 1, 0, false));
			Assert.Equal(string.Format(ClientsViewStrings.ClientAlreadyExistsError, _folder), ex.Message);
			Manager().OpenClient(Local("old"), null);

			// With the flag on, the client is replaced, and the new password now opens it.
			Manager().GenerateClient(Local("new"), 1, 0, true);
			Manager().OpenClient(Local("new"), null);
		}

		[Theory]
		[InlineData("wrong password")]
		[InlineData("other edition")]
		[InlineData("no client")]
		public void OpenClient_RefusesWithReason(string reason)
		{
			// In the "no client" case nothing is generated, so the folder does not exist.
			if (reason != "no client")
				Manager().GenerateClient(Local("pw"), 1, 0, false);
			var manager = Manager();

			// A null edition falls back to the registered Light one, while "other edition" passes
			// SystemVersionStrategy against a client generated as Light.
			var ex = Assert.Throws<OpenClientException>(() => manager.OpenClient(
				Local(reason == "wrong password" ? "x" : "pw"), reason == "other edition" ? new SystemVersionStrategy() : null));

			Assert.Equal(reason == "wrong password" ? ClientsViewStrings.WrongClientPasswordError
				: reason == "other edition" ? ClientsViewStrings.ClientVersionMismatchError
				: string.Format(ClientsViewStrings.ClientNotFoundError, _folder), ex.Message);
			Assert.False(manager.IsClientInitialized);
		}

		[Fact]
		public void CheckClientVersion_ComparesWithTheGivenOrRegisteredEdition()
		{
			var manager = Manager();
			// Before any client exists the check returns the not-found message; a null result
			// after generation means the editions match.
			Assert.Equal(string.Format(ClientsViewStrings.ClientNotFoundError, _folder), manager.CheckClientVersion(Local(null), null));
			manager.GenerateClient(Local("pw"), 1, 0, false);

			Assert.Null(manager.CheckClientVersion(Local(null), null));
			Assert.Equal(ClientsViewStrings.ClientVersionMismatchError, manager.CheckClientVersion(Local(null), new SystemPlusVersionStrategy()));
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void VerifyUsers_AsksToAddAnUnknownWindowsUser(bool answer)
		{
			// The client lists only "anna", so the current Windows user is unknown to it and
			// VerifyUsers has to ask.
			WriteClient(_folder, "anna");
			var manager = Manager();
			manager.OpenClient(Local("pw"), null);
			string question = null;

			// The result is the callback's answer, and only a true answer writes the user into
			// Client.xml, as the last assertion checks.
			Assert.Equal(answer, manager.VerifyUsers(TestRegistry.Settings("clients"), q => { question = q; return answer; }));

			Assert.Equal(string.Format(ClientsViewStrings.AddCurrentUserQuestion, Environment.UserName), question);
			Assert.Equal(answer, Users(_folder).Contains(Environment.UserName));
		}

		[Fact]
		public void LegacyMigration_AddsTheLegacyUsersToTheNewClient()
		{
			WriteClient(_legacyFolder, "anna", "bob");
			var container = Container();
			container.Resolve<IClientsManager>().GenerateClient(Local("pw"), 1, 0, false);

			container.Resolve<IMigrationService>().MigrateData(_legacyFolder);

			// The current user comes first, listed by GenerateClient, followed by the legacy users
			// in their own order.
			Assert.Equal(new[] { Environment.UserName, "anna", "bob" }, Users(_folder));
			// Migrating from a folder that does not exist throws, with the not-found message
			// naming that folder.
			var ex = Assert.Throws<BlException>(() => container.Resolve<IMigrationService>().MigrateData(_folder + "-none"));
			Assert.Equal(string.Format(ClientsViewStrings.ClientNotFoundError, _folder + "-none"), ex.Message);
		}
	}
}
