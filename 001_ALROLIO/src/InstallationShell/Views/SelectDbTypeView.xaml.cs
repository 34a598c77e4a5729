/*
 * Installer page that chooses between a local database, SQL Server, or no database. OnViewOpen
 * sets StubView as the next view and enables the SQL Server option only when
 * ClientsHelper.IsSqlServerEnabled is true. OnNext then replaces the next view with the matching
 * settings page and sets Context.IsLocalMode.
 */
using System.Windows;
using System.Windows.Controls;
using ALROLIO.UI.Functionality.Clients;
using ALROLIO.Localization.LocalizationFiles.Installer;

namespace ALROLIO.InstallationShell.Views
{
    /// <summary>
    /// Interaction logic for SelectDbTypeView.xaml
    /// </summary>
    public partial class SelectDbTypeView : ViewBase
    {
        public SelectDbTypeView()
        {
            InitializeComponent();
        }

        public override string Header
        {
            get { return InstallerStrings.DbTypeViewHeader; }
        }

        public override void OnViewOpen()
        {
            Navigator.SetNextView<StubView>(this);
            rbtSqlServer.IsEnabled = ClientsHelper.IsSqlServerEnabled;
        }

        public override void OnNext()
        {
            if (rbtLocal.IsChecked == true)
            {
                // prepare for next view
                Context.IsLocalMode = true;
                Navigator.SetNextView<LocalDbSettingsView>(this);
            }
            else if (rbtSqlServer.IsChecked == true)
            {
                // prepare for next view
                Context.IsLocalMode = false;
                Navigator.SetNextView<SqlServerDbSettingsView>(this);
            }
            else
            {
                // With neither option checked, no database is installed and the wizard goes
                // straight to the completion page, skipping both settings pages.
                Context.DbInstallationType = DbInstallationType.None;
                Navigator.SetNextView<InstallationCompletionView>(this);
            }
        }

    }
}
