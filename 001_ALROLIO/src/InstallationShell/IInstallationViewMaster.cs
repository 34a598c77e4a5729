/*
 * Host contract for the installation wizard: exposes navigator, active view and culture refresh.
 */
using ALROLIO.InstallationShell.Views;

namespace ALROLIO.InstallationShell
{
	public interface IInstallationViewMaster
	{
		InstallationNavigator Navigator { get; set; }
		IInstallationView CurrentView { get; set; }
		void UpdateCulture();
	}
}
