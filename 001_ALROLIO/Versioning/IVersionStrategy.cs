namespace ALROLIO.Versioning
{
	public enum AppVersion
	{
		Light,
		System,
		SystemPlus
	}

	/// <summary>
	/// What the running edition offers; each edition assembly holds one implementation.
	/// </summary>
	public interface IVersionStrategy
	{
		AppVersion CurrentVersion { get; }
		bool IsSqlServerAvailable { get; }
		bool IsClientManagementAvailable { get; }
		bool LocksGroupingIsAvailable { get; }
		bool UserToLockDirectAssignmentIsAvailable { get; }
		bool GuestCardManagementIsEnabled { get; }
		bool IsPermanentTimersAvailable { get; }
		bool IsALROLIOControlTimersAvailable { get; }
	}
}
