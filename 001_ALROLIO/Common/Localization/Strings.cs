/*
 * Exposes localized texts as static properties, each of which looks up its own name in a named
 * resource table of the containing assembly. Every read calls ResourceManager.GetString with no
 * culture argument, so the text follows the calling thread's CurrentUICulture, which
 * LangsManager.SetCurrentCulture sets. Switching culture changes later reads without rebuilding
 * anything. Four classes split the texts across four tables: shell, migration, installer and the
 * clients view.
 */
using System.Resources;

namespace ALROLIO.Localization.LocalizationFiles.Shell
{
    public static class ShellStrings
    {
        /// <summary>
        /// The base name must match the embedded resource's full name; if no table for it is found
        /// for the requested culture or its neutral fallback, GetString throws
        /// MissingManifestResourceException.
        /// </summary>
        private static readonly ResourceManager Resources = new ResourceManager("ALROLIO.Localization.ShellStrings", typeof(ShellStrings).Assembly);

        /// <summary>
        /// GetString returns null for a key the table lacks, so a missing resource yields null
        /// rather than an exception; a culture lacking a key first falls back to the neutral table.
        /// </summary>
        private static string Get(string name) => Resources.GetString(name);

        /// <summary>
        /// nameof ties each key to its property name, so renaming a property changes the key it
        /// looks up, and the resource entry must be renamed with it.
        /// </summary>
        public static string AdministrationGroup => Get(nameof(AdministrationGroup));
        public static string ApplicationCaption => Get(nameof(ApplicationCaption));
        public static string CalendarManagementGroup => Get(nameof(CalendarManagementGroup));
        /// <summary>
        /// Keys with underscores are looked up verbatim, underscore included.
        /// </summary>
        public static string CalendarManagement_OneTimeVacationList => Get(nameof(CalendarManagement_OneTimeVacationList));
        public static string CalendarManagement_PermanentVacationList => Get(nameof(CalendarManagement_PermanentVacationList));
        public static string CaptionHomeTab => Get(nameof(CaptionHomeTab));
        public static string ClientManagementGroup => Get(nameof(ClientManagementGroup));
        public static string ConfigurationGroup => Get(nameof(ConfigurationGroup));
        public static string DXMessageBox_Cancel => Get(nameof(DXMessageBox_Cancel));
        public static string DXMessageBox_No => Get(nameof(DXMessageBox_No));
        public static string DXMessageBox_Ok => Get(nameof(DXMessageBox_Ok));
        public static string DXMessageBox_Yes => Get(nameof(DXMessageBox_Yes));
        public static string DataSourceConfiguratorUnavailableError => Get(nameof(DataSourceConfiguratorUnavailableError));
        public static string DbVerificationText => Get(nameof(DbVerificationText));
        public static string EnterDbPasswordDialogText => Get(nameof(EnterDbPasswordDialogText));
        public static string EnterDbPasswordDialogTitle => Get(nameof(EnterDbPasswordDialogTitle));
        public static string ErrHelpFileNotExist => Get(nameof(ErrHelpFileNotExist));
        public static string ErrHelpFileRead => Get(nameof(ErrHelpFileRead));
        public static string IncorrectPasswordError => Get(nameof(IncorrectPasswordError));
        public static string LightVersionCaption => Get(nameof(LightVersionCaption));
        public static string LocksManagementGroup => Get(nameof(LocksManagementGroup));
        public static string NavALROLIOControlIntervalsList => Get(nameof(NavALROLIOControlIntervalsList));
        public static string NavALROLIOControlTimerSetsList => Get(nameof(NavALROLIOControlTimerSetsList));
        public static string NavDataGuestCardsProgramming => Get(nameof(NavDataGuestCardsProgramming));
        public static string NavDataTransmission => Get(nameof(NavDataTransmission));
        public static string NavGenerateClient => Get(nameof(NavGenerateClient));
        public static string NavGroupsList => Get(nameof(NavGroupsList));
        public static string NavGuestCardSetup => Get(nameof(NavGuestCardSetup));
        public static string NavHistory => Get(nameof(NavHistory));
        public static string NavLocksList => Get(nameof(NavLocksList));
        public static string NavOpenClient => Get(nameof(NavOpenClient));
        public static string NavPermanentIntervalsList => Get(nameof(NavPermanentIntervalsList));
        public static string NavPermanentTimersList => Get(nameof(NavPermanentTimersList));
        public static string NavSettings => Get(nameof(NavSettings));
        public static string NavUserIntervalsList => Get(nameof(NavUserIntervalsList));
        public static string NavUserLocksList => Get(nameof(NavUserLocksList));
        public static string NavUserLocksListReadonly => Get(nameof(NavUserLocksListReadonly));
        public static string NavUserTimersList => Get(nameof(NavUserTimersList));
        public static string NavUserToGroupsList => Get(nameof(NavUserToGroupsList));
        public static string NavUsersList => Get(nameof(NavUsersList));
        public static string RequestSaveFunctionalityChanges => Get(nameof(RequestSaveFunctionalityChanges));
        public static string SystemPlusVersionCaption => Get(nameof(SystemPlusVersionCaption));
        public static string SystemVersionCaption => Get(nameof(SystemVersionCaption));
        public static string TimerManagementGroup => Get(nameof(TimerManagementGroup));
        public static string TxtVersion => Get(nameof(TxtVersion));
        public static string UsbStateCaption => Get(nameof(UsbStateCaption));
        public static string UsbStateError => Get(nameof(UsbStateError));
        public static string WirelessAdapterVersionNotRecognizedPostfix => Get(nameof(WirelessAdapterVersionNotRecognizedPostfix));
    }
}

namespace ALROLIO.Localization.LocalizationFiles.Shell
{
    public static class MigrationShellStrings
    {
        /// <summary>
        /// Follows the same lookup rules as ShellStrings against its own table, so a key present
        /// only in ShellStrings is not found here.
        /// </summary>
        private static readonly ResourceManager Resources = new ResourceManager("ALROLIO.Localization.MigrationShellStrings", typeof(MigrationShellStrings).Assembly);

        private static string Get(string name) => Resources.GetString(name);

        /// <summary>
        /// Each property does a fresh lookup; this class caches nothing, and ResourceManager keeps
        /// the loaded tables itself.
        /// </summary>
        public static string MigrationError => Get(nameof(MigrationError));
        public static string MigrationSuccessfullMessage => Get(nameof(MigrationSuccessfullMessage));
        public static string SourceConnectionEmptyError => Get(nameof(SourceConnectionEmptyError));
        public static string TargetConnectionEmptyError => Get(nameof(TargetConnectionEmptyError));
    }
}

namespace ALROLIO.Localization.LocalizationFiles.Installer
{
    public static class InstallerStrings
    {
        /// <summary>
        /// Like the other tables, this one is read in the culture current at the moment of each
        /// read, so a text read before SetCurrentCulture runs comes from the earlier culture and is
        /// not refreshed.
        /// </summary>
        private static readonly ResourceManager Resources = new ResourceManager("ALROLIO.Localization.InstallerStrings", typeof(InstallerStrings).Assembly);

        private static string Get(string name) => Resources.GetString(name);

        /// <summary>
        /// If, for example, the de-DE table lacks this key, a German read returns the neutral
        /// table's text; if that table also lacks it, the result is null.
        /// </summary>
        public static string CompletionErrorMessage => Get(nameof(CompletionErrorMessage));
        public static string CompletionSuccessMessage => Get(nameof(CompletionSuccessMessage));
        public static string CompletionViewHeader => Get(nameof(CompletionViewHeader));
        public static string CompletionViewText => Get(nameof(CompletionViewText));
        public static string CreateNewDbErrorMessage => Get(nameof(CreateNewDbErrorMessage));
        public static string DbTypeViewHeader => Get(nameof(DbTypeViewHeader));
        public static string InitVersionErrorMessage => Get(nameof(InitVersionErrorMessage));
        public static string LanguageCaption => Get(nameof(LanguageCaption));
        public static string LanguageViewHeader => Get(nameof(LanguageViewHeader));
        public static string LanguageViewText => Get(nameof(LanguageViewText));
        public static string LocalDbSettingsViewHeader => Get(nameof(LocalDbSettingsViewHeader));
        public static string MasterBackButtonCaption => Get(nameof(MasterBackButtonCaption));
        public static string MasterCompleteButtonCaption => Get(nameof(MasterCompleteButtonCaption));
        public static string MasterNextButtonCaption => Get(nameof(MasterNextButtonCaption));
        public static string MasterViewTitle => Get(nameof(MasterViewTitle));
        public static string MigrateFromLegacyDbErrorMessage => Get(nameof(MigrateFromLegacyDbErrorMessage));
        public static string MigrateFromLocalDbErrorMessage => Get(nameof(MigrateFromLocalDbErrorMessage));
        public static string SqlServerDbSettingsViewHeader => Get(nameof(SqlServerDbSettingsViewHeader));
        public static string UseExistingDbErrorMessage => Get(nameof(UseExistingDbErrorMessage));
        public static string VersionCheckViewHeader => Get(nameof(VersionCheckViewHeader));
        public static string VersionNameLight => Get(nameof(VersionNameLight));
        public static string VersionNameSystem => Get(nameof(VersionNameSystem));
        public static string VersionNameSystemPlus => Get(nameof(VersionNameSystemPlus));
        public static string VersionNameUnknown => Get(nameof(VersionNameUnknown));
    }
}

namespace ALROLIO.Localization.LocalizationFiles.UI
{
    public static class ClientsViewStrings
    {
        /// <summary>
        /// Several of these texts are composite format strings filled by string.Format in
        /// ClientsManager, MigrationService and SqlMigrationService.
        /// </summary>
        private static readonly ResourceManager Resources = new ResourceManager("ALROLIO.Localization.ClientsViewStrings", typeof(ClientsViewStrings).Assembly);

        private static string Get(string name) => Resources.GetString(name);

        /// <summary>
        /// A template with one placeholder, filled with Environment.UserName in
        /// ClientsManager.VerifyUsers before it is passed to the confirmation handler.
        /// </summary>
        public static string AddCurrentUserQuestion => Get(nameof(AddCurrentUserQuestion));
        public static string ChannelCaption => Get(nameof(ChannelCaption));
        /// <summary>
        /// Filled with ClientDatabase.Location, which for SQL Server is the connection string with
        /// its Password entry removed.
        /// </summary>
        public static string ClientAlreadyExistsError => Get(nameof(ClientAlreadyExistsError));
        public static string ClientDirectoryInvalidError => Get(nameof(ClientDirectoryInvalidError));
        public static string ClientIsNotOpenedError => Get(nameof(ClientIsNotOpenedError));
        /// <summary>
        /// Takes one placeholder: the location from ClientDatabase.Location, or the raw legacy path
        /// or source connection string in the two migration services.
        /// </summary>
        public static string ClientNotFoundError => Get(nameof(ClientNotFoundError));
        /// <summary>
        /// Used as a whole message, with no format argument, when the stored Version text differs
        /// from the current edition's name.
        /// </summary>
        public static string ClientVersionMismatchError => Get(nameof(ClientVersionMismatchError));
        public static string ConnectionCaption => Get(nameof(ConnectionCaption));
        public static string GroupsNumberCaption => Get(nameof(GroupsNumberCaption));
        public static string LocalClientButton => Get(nameof(LocalClientButton));
        public static string PasswordCaption => Get(nameof(PasswordCaption));
        public static string SqlServerClientButton => Get(nameof(SqlServerClientButton));
        public static string UndefinedClientCaption => Get(nameof(UndefinedClientCaption));
        /// <summary>
        /// Also used unformatted, by ClientsManager.OpenClient and by SqlMigrationService, when the
        /// stored password differs from the given one, a null password counting as empty.
        /// </summary>
        public static string WrongClientPasswordError => Get(nameof(WrongClientPasswordError));
    }
}
