using Microsoft.Practices.Prism.Modularity;
using Unity;

namespace ALROLIO.Versioning
{
	/// <summary>
	/// The Light edition; as a module it registers itself as the running edition.
	/// </summary>
	public class LightVersionStrategy : IVersionStrategy, IModule
	{
		[Dependency]
		public IUnityContainer Container { get; set; }

		public AppVersion CurrentVersion => AppVersion.Light;
		public bool IsSqlServerAvailable => false;
		public bool IsClientManagementAvailable => false;
		public bool LocksGroupingIsAvailable => false;
		public bool UserToLockDirectAssignmentIsAvailable => true;
		public bool GuestCardManagementIsEnabled => false;
		public bool IsPermanentTimersAvailable => false;
		public bool IsALROLIOControlTimersAvailable => false;

		public void Initialize()
		{
			Container.RegisterInstance<IVersionStrategy>(this);
		}
	}
}
