/*
 * Final wizard step. Next hides the prompt, shows progress and runs Core.Install on a
 * BackgroundWorker. While it runs, both navigation flags are false. When the work finishes,
 * success or error is reported and the application shuts down in either case.
 */
#region

using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Editors;
using Unity;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.Interfaces;
using ALROLIO.Localization;
using ALROLIO.Localization.LocalizationFiles.Installer;

#endregion

namespace ALROLIO.InstallationShell.Views
{
    /// <summary>
    /// Interaction logic for InstallationCompletionView.xaml
    /// </summary>
    public partial class InstallationCompletionView
    {
        /// <summary>
        /// DoWork runs on a pool thread. RunWorkerCompleted is raised on the thread that started
        /// the worker, so the UI is updated there.
        /// </summary>
        private readonly BackgroundWorker _bwCommitInstallation;
        
        private bool _canContinue;
        
        private bool _canReturn;

        public InstallationCompletionView()
        {
            InitializeComponent();

            _bwCommitInstallation = new BackgroundWorker();
            _bwCommitInstallation.DoWork += _bwCommitInstallation_DoWork;
            _bwCommitInstallation.RunWorkerCompleted += _bwCommitInstallation_RunWorkerCompleted;
        }

        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }

        #region Handlers

        /// <summary>
        /// On success the bar is filled and a success message appears. On failure the error is
        /// logged and the bar is emptied. A BlException's own message is shown; any other exception
        /// gets the generic completion error.
        /// </summary>
        private void _bwCommitInstallation_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            pbeCompletion.StyleSettings = new ProgressBarStyleSettings();
            tblProgressLabel.Visibility = Visibility.Hidden;
            if (e.Error == null)
            {
                pbeCompletion.Value = pbeCompletion.Maximum;
                UINotificationsService.ShowInformation(InstallerStrings.CompletionSuccessMessage);
            }
            else
            {
                pbeCompletion.Value = pbeCompletion.Minimum;
                ExceptionHelper.HandleLog(e.Error);
                var blException = e.Error as BlException;
                if (blException != null)
                {
                    UINotificationsService.ShowError(blException.Message);
                }
                else
                {
                    UINotificationsService.ShowError(InstallerStrings.CompletionErrorMessage);
                }
            }
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Exceptions thrown here are not caught; they arrive in RunWorkerCompleted as e.Error.
        /// </summary>
        private void _bwCommitInstallation_DoWork(object sender, DoWorkEventArgs e)
        {
            // Applies the chosen culture before Install runs.
            LangsManager.SetCurrentCulture(Context.CultureName);
            Core.Install(Navigator.IsVersionInitialized);
        }

        #endregion

        #region Overrides

        public override string Header
        {
            get { return InstallerStrings.CompletionViewHeader; }
        }

        /// <summary>
        /// Re-enables both directions every time the view opens, including on return from an
        /// earlier step.
        /// </summary>
        public override void OnViewOpen()
        {
            tblViewText.Text = string.Format(InstallerStrings.CompletionViewText, InstallerStrings.MasterCompleteButtonCaption);
            _canReturn = true;
            _canContinue = true;
        }

        /// <summary>
        /// The flags are cleared before the worker starts. Navigator.Next checks CanContinue, so a
        /// second click cannot call RunWorkerAsync while the worker is busy.
        /// </summary>
        public override void OnNext()
        {
            stkLabel.Visibility = Visibility.Collapsed;
            gridProgress.Visibility = Visibility.Visible;
            _canContinue = false;
            _canReturn = false;
            _bwCommitInstallation.RunWorkerAsync();
        }

        public override bool CanContinue { get { return _canContinue; } }

        public override bool CanReturn { get { return _canReturn; } }

        #endregion
    }
}
