/*
 * Contract for one installation wizard page: shares context, navigator and core, links to
 * neighbouring pages through NextView and PrevView, and reports whether back or next is allowed.
 */
namespace ALROLIO.InstallationShell.Views
{
    public interface IInstallationView
    {
        InstallationContext Context { get; set; }
        InstallationNavigator Navigator { get; set; }
        InstallationCore Core { get; set; }

        IInstallationView NextView{ get; set; }
        IInstallationView PrevView{ get; set; }
        
        string Header { get; }

        void OnViewOpen();
        void OnBack();
        void OnNext();
        bool CanReturn { get; }
        bool CanContinue { get; }
    }
}
