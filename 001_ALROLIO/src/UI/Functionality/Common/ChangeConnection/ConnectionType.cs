namespace ALROLIO.UI.Functionality.Common.ChangeConnection
{
	/// <summary>
	/// NewLocalDb, UpgradeLocalDb, ExistingLocalDb and Source name a client folder; the others a
	/// SQL Server connection.
	/// </summary>
	public enum ConnectionType
	{
		NewLocalDb,
		UpgradeLocalDb,
		ExistingLocalDb,
		Network,
		ExistingNetworkDb,
		Source,
		Target
	}
}
