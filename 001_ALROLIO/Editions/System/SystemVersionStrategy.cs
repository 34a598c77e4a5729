using Microsoft.Practices.Prism.Modularity;
using Unity;

namespace ALROLIO.Versioning
{
	/// <summary>
	/// The System edition; as a module it registers itself as the running edition.
	/// </summary>
	public class SystemVersionStrategy : IVersionStrategy, IModule
	{
		[Dependency]
		public IUnityContainer Container { get; set; }

		public AppVersion CurrentVersion => AppVersion.System;
		public bool IsSqlServerAvailable => false;
		public bool IsClientManagementAvailable => true;
		public bool LocksGroupingIsAvailable => true;
		public bool UserToLockDirectAssignmentIsAvailable => false;
		public bool GuestCardManagementIsEnabled => true;
		public bool IsPermanentTimersAvailable => true;
		public bool IsALROLIOControlTimersAvailable => false;

		public void Initialize()
		{
			Container.RegisterInstance<IVersionStrategy>(this);
		}
	}
}
