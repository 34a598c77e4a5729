/*
 * Hosts the wizard. A content area shows the current view, and the Next and Back commands call the
 * Navigator. The current view's CanContinue and CanReturn flags decide whether each command can
 * run. Navigator and CurrentView must both be set before the commands are used, because the
 * command lambdas read them without checks.
 */
#region

using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using ALROLIO.Localization.LocalizationFiles.Installer;
using ALROLIO.UI.Common;

#endregion

namespace ALROLIO.InstallationShell
{
    /// <summary>
    /// Interaction logic for InstallationMasterWindow.xaml
    /// </summary>
    public partial class InstallationMasterWindow : DXWindow, IInstallationViewMaster
    {
        private ALROLIO.InstallationShell.Views.IInstallationView _currentView;
        private ICommand _nextCommand;
        private ICommand _backCommand;

        public InstallationMasterWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Created on first read and reused afterwards. Its can-execute check asks the current view
        /// at each call.
        /// </summary>
        public ICommand NextCommand
        {
            get
            {
                if(_nextCommand == null)
                    _nextCommand = new DelegateCommand(() => Navigator.Next(), 
                        () => _currentView.CanContinue);
                return _nextCommand;
            }
        }

        public ICommand BackCommand
        {
            get
            {
                if (_backCommand == null)
                    _backCommand = new DelegateCommand(() => Navigator.Back(),
                        () => _currentView.CanReturn);
                return _backCommand;
            }
        }

        #region Handlers

        /// <summary>
        /// Closing the window at any step shuts down the whole application.
        /// </summary>
        private void DXWindow_Closing(object sender, CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }

        #endregion

        #region IInstallationViewMaster Members

        public InstallationNavigator Navigator { get; set; }

        /// <summary>
        /// Reapplies localized captions after a culture change.
        /// </summary>
        public void UpdateCulture()
        {
            Title = InstallerStrings.MasterViewTitle;
            btnBack.Content = InstallerStrings.MasterBackButtonCaption;
            btnNext.Content = InstallerStrings.MasterNextButtonCaption;
        }

        /// <summary>
        /// OnViewOpen runs before Header is read, so a view can prepare its header there. The
        /// buttons are reset on each change. A view without PrevView hides Back. A view with a
        /// PrevView but no NextView shows the complete caption on Next. A view with neither link
        /// keeps the Next caption, because of the else-if.
        /// </summary>
        public Views.IInstallationView CurrentView
        {
            get { return _currentView; }
            set
            {
                var view = value;
                _currentView = view;
                viewContent.Content = view;
                view.OnViewOpen();
                viewHeader.Text = view.Header;
                btnBack.Visibility = Visibility.Visible;
                btnNext.Content = InstallerStrings.MasterNextButtonCaption;
                if (view.PrevView == null)
                {
                    btnBack.Visibility = Visibility.Hidden;
                }
                else if (view.NextView == null)
                {
                    btnNext.Content = InstallerStrings.MasterCompleteButtonCaption;
                }
            }
        }

        #endregion
    }
}
