/*
 * Checks which installer settings are stored for the machine and which for each user. After one
 * user writes every value, reading again for that user returns them all. A second user sees only
 * the installed flag and the install id.
 */
using System;
using Xunit;

namespace ALROLIO.Common.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void InstallIsMachineWide_TheRestBelongsToTheUser()
		{
			var id = Guid.NewGuid();
			var first = TestRegistry.Settings("first");
			first.IsInstalled = true;
			first.InstallId = id;
			first.UserInstallId = id;
			first.Culture = "de-DE";
			first.Theme = "Dark";
			first.LocalDatabaseMode = true;
			first.ConnectionString = "clients";
			first.Password = "pw";

			// A new settings object reads the registry keys again, so the values come back from
			// storage and not from the first object.
			var again = TestRegistry.Settings("first");
			Assert.Equal((true, id, id, "de-DE", "Dark", true, "clients", "pw"), (again.IsInstalled, again.InstallId,
				again.UserInstallId, again.Culture, again.Theme, again.LocalDatabaseMode, again.ConnectionString, again.Password));

			var newUser = TestRegistry.Settings("second");
			Assert.Equal((true, id, Guid.Empty, null, false, null), (newUser.IsInstalled, newUser.InstallId,
				newUser.UserInstallId, newUser.Culture, newUser.LocalDatabaseMode, newUser.ConnectionString));
		}
	}
}
