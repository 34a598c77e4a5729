using Microsoft.Practices.Prism.Modularity;
using Unity;

namespace ALROLIO.Versioning
{
	/// <summary>
	/// The SystemPlus edition; as a module it registers itself as the running edition.
	/// </summary>
	public class SystemPlusVersionStrategy : IVersionStrategy, IModule
	{
		[Dependency]
		public IUnityContainer Container { get; set; }

		public AppVersion CurrentVersion => AppVersion.SystemPlus;
		public bool IsSqlServerAvailable => true;
		public bool IsClientManagementAvailable => true;
		public bool LocksGroupingIsAvailable => true;
		public bool UserToLockDirectAssignmentIsAvailable => false;
		public bool GuestCardManagementIsEnabled => true;
		public bool IsPermanentTimersAvailable => true;
		public bool IsALROLIOControlTimersAvailable => true;

		public void Initialize()
		{
			Container.RegisterInstance<IVersionStrategy>(this);
		}
	}
}
