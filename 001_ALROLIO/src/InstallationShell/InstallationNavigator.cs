/*
 * Drives the wizard. It creates one InstallationContext, gets InstallationCore from the service
 * locator, and gives both objects and itself to every view it creates. Views are built lazily and
 * cached, one per type. Next and Back follow the PrevView and NextView links that SetNextView
 * sets.
 */
#region

using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;
using ALROLIO.Localization;
using ALROLIO.Localization.LocalizationFiles.Installer;

#endregion

namespace ALROLIO.InstallationShell
{
    public class InstallationNavigator
    {
        private readonly InstallationContext _instContext;

        private readonly InstallationCore _instCore;

        private readonly IList<Views.IInstallationView> _installationViews;

        private readonly IInstallationViewMaster _viewMaster;

        /// <summary>
        /// Registers itself on the view master so the window's commands can reach it.
        /// </summary>
        public InstallationNavigator(IInstallationViewMaster viewMaster)
        {
            _instContext = new InstallationContext();
            _instCore = ServiceLocator.Current.GetInstance<InstallationCore>();
            _instCore.Context = _instContext;
            _installationViews = new List<Views.IInstallationView>();
            _viewMaster = viewMaster;
            _viewMaster.Navigator = this;
        }

        public bool IsVersionInitialized { get; set; }

        /// <summary>
        /// Restarts at language selection in English, with the view cache cleared first.
        /// </summary>
        public void Reset()
        {
            LangsManager.SetCurrentCulture("en-us");
            OnCultureChanged();
            _viewMaster.CurrentView = GetView<Views.SelectLanguageView>();
        }

        /// <summary>
        /// Later GetView calls build new views with the current strings. Views already linked keep
        /// their references to the old instances.
        /// </summary>
        public void OnCultureChanged()
        {
            _installationViews.Clear();
            _viewMaster.UpdateCulture();
        }

        /// <summary>
        /// OnNext runs before NextView is read, so a view can choose its successor there. A null
        /// NextView keeps the current view shown.
        /// </summary>
        public void Next()
        {
            if (_viewMaster.CurrentView.CanContinue)
            {
                _viewMaster.CurrentView.OnNext();
                var nextView = _viewMaster.CurrentView.NextView;
                if (nextView != null)
                {
                    // The CurrentView setter calls OnViewOpen.
                    _viewMaster.CurrentView = nextView;
                }
            }
        }

        public void Back()
        {
            if (_viewMaster.CurrentView.CanReturn)
            {
                _viewMaster.CurrentView.OnBack();
                var prevView = _viewMaster.CurrentView.PrevView;
                if (prevView != null)
                {
                    // The CurrentView setter calls OnViewOpen.
                    _viewMaster.CurrentView = prevView;
                }
            }
        }

        /// <summary>
        /// Sets both directions, so Back from the new view returns to this one. Calling it again
        /// replaces the forward link.
        /// </summary>
        public void SetNextView<T>(Views.IInstallationView view) where T : class, Views.IInstallationView
        {
            view.NextView = GetView<T>();
            view.NextView.PrevView = view;
        }

        /// <summary>
        /// Returns the cached view of type T, or creates one and injects the shared context, core
        /// and this navigator.
        /// </summary>
        private T GetView<T>() where T : class, Views.IInstallationView
        {
            var resultView = _installationViews.OfType<T>().SingleOrDefault();
            if (resultView == null)
            {
                resultView = ServiceLocator.Current.GetInstance<T>();
                resultView.Context = _instContext;
                resultView.Core = _instCore;
                resultView.Navigator = this;
                _installationViews.Add(resultView);
            }
            return resultView;
        }
    }
}
