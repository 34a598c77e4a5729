/*
 * Language page that applies the chosen culture and then decides where the wizard goes next.
 * Culture holds the selected language name and is updated by the combo's selection handler. OnNext
 * sends the wizard to VersionCheckView if the version is not yet known. Otherwise it reads
 * Core.GetVersion and goes to SelectDbTypeView for SystemPlus or LocalDbSettingsView for other
 * versions. StubView is the next view until OnNext replaces it.
 */
using System.Windows;
using System.Windows.Controls;
using ALROLIO.Localization;
using ALROLIO.Localization.LocalizationFiles.Installer;

namespace ALROLIO.InstallationShell.Views
{
    /// <summary>
    /// Interaction logic for SelectLanguageView.xaml
    /// </summary>
    public partial class SelectLanguageView : ViewBase
    {
        public SelectLanguageView()
        {
            InitializeComponent();
        }

        public string Culture { get; set; }

        public override string Header
        {
            get { return InstallerStrings.LanguageViewHeader; }
        }

        public override void OnViewOpen()
        {
            Navigator.SetNextView<StubView>(this);

            // set languages
            cmbLangs.ItemsSource = LangsManager.Languages;

            // Culture is reset on every open instead of being read from the combo. If the user
            // leaves the selection unchanged, the handler does not fire and OnNext applies
            // "en-us".
            Culture = "en-us";
            tblLang.Text = InstallerStrings.LanguageCaption;
            tblViewText.Text = InstallerStrings.LanguageViewText;
        }

        public override void OnNext()
        {
            Context.CultureName = Culture;
            LangsManager.SetCurrentCulture(Context.CultureName);
            Navigator.OnCultureChanged();

            // it's a very important step: check DB version and determine the next vew
            if (!Navigator.IsVersionInitialized)
            {
                Navigator.SetNextView<VersionCheckView>(this);
            }
            else
            {
                // Context.Version is set here, before the database settings pages whose OnViewOpen
                // and OnNext depend on it.
                Context.Version = Core.GetVersion();

                if (Context.Version == ALROLIO.Versioning.AppVersion.SystemPlus)
                {
                    Navigator.SetNextView<SelectDbTypeView>(this);
                }
                else
                {
                    // Versions other than SystemPlus skip the database type choice and always use local
                    // mode.
                    Context.IsLocalMode = true;
                    Navigator.SetNextView<LocalDbSettingsView>(this);
                }
            }
        }

        public override bool CanContinue
        {
            get
            {
                // Only checks that an item is selected, so Culture may still be null if that item
                // is not a Language.
                return cmbLangs.SelectedItemValue != null;
            }
        }

        private void cmbLangs_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Using "as" with "?." gives null instead of throwing when nothing is selected or the
            // item is not a Language.
            Culture = (cmbLangs.SelectedItemValue as Language)?.Name;
        }
    }
}
