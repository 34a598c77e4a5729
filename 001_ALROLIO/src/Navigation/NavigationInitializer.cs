using Unity;
using ALROLIO.UI.Functionality.Clients;
using ALROLIO.UI.Functionality.GuestCardSetup;
using ALROLIO.UI.Functionality.Intervals;
using ALROLIO.UI.Functionality.Calendars;
using ALROLIO.UI.Functionality.Locks;
using ALROLIO.UI.Functionality.Reports;
using ALROLIO.UI.Functionality.Settings;
using ALROLIO.UI.Functionality.TimerSets;
using ALROLIO.UI.Functionality.Users;
using ALROLIO.Versioning;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.UI.Common;
using ALROLIO.UI;

namespace ALROLIO.Navigation
{
    /// <summary>
    /// Fills the navigation menu once at startup through the injected INavigationService. Groups
    /// and items are added in call order, and VersionStrategy flags decide which entries exist and
    /// which view model some of them use.
    /// </summary>
    internal class NavigationInitializer
    {
        [Dependency]
        public INavigationService NavigationService { get; set; }

        [Dependency]
        public IVersionStrategy VersionStrategy { get; set; }

        /// <summary>
        /// Every call creates new NavMenuItemData instances, so items that share a view type are
        /// still distinct keys, and calling this twice would add a second set of entries.
        /// </summary>
        public void InitNavigation()
        {
            //Administration
            NavigationService.AddMenuItem(new NavMenuItemData<UsersView, UsersViewModel>()
            {
                GroupName = ShellStrings.AdministrationGroup,
                Caption = ShellStrings.NavUsersList,
                ImageUri = "/ALROLIO;component/Resources/Images/User.png"
            });

            // LocksGroupingIsAvailable also controls the groups list further down, so both
            // grouping entries appear or disappear together.
            if (VersionStrategy.LocksGroupingIsAvailable)
            {
                NavigationService.AddMenuItem(new NavMenuItemData<UserToGroupAssociationView, UserToGroupAssociationViewModel>()
                {
                    GroupName = ShellStrings.AdministrationGroup,
                    Caption = ShellStrings.NavUserToGroupsList,
                    ImageUri = "/ALROLIO;component/Resources/Images/UserToGroup.png"
                });
            }

            // Exactly one of these two entries is added. Both use UsersLocksView and differ only
            // in view model and caption, and the else branch uses the read-only caption.
            if (VersionStrategy.UserToLockDirectAssignmentIsAvailable)
            {
                NavigationService.AddMenuItem(new NavMenuItemData<UsersLocksView, UserToLockDirectRelationViewModel>()
                {
                    GroupName = ShellStrings.AdministrationGroup,
                    Caption = ShellStrings.NavUserLocksList,
                    ImageUri = "/ALROLIO;component/Resources/Images/ViewUserToGroup.png"
                });
            }
            else
            {
                NavigationService.AddMenuItem(new NavMenuItemData<UsersLocksView, UserToLocksAllRelationsViewModel>()
                {
                    GroupName = ShellStrings.AdministrationGroup,
                    Caption = ShellStrings.NavUserLocksListReadonly,
                    ImageUri = "/ALROLIO;component/Resources/Images/ViewUserToGroup.png"
                });
            }

            //LocksManagement
            NavigationService.AddMenuItem(new NavMenuItemData<LocksListView, LocksListViewModel>()
            {
                GroupName = ShellStrings.LocksManagementGroup,
                Caption = ShellStrings.NavLocksList,
                ImageUri = "/ALROLIO;component/Resources/Images/ALROLIO_Lock.png"
            });

            if (VersionStrategy.LocksGroupingIsAvailable)
            {
                NavigationService.AddMenuItem(new NavMenuItemData<GroupsView, GroupsViewModel>()
                {
                    GroupName = ShellStrings.LocksManagementGroup,
                    Caption = ShellStrings.NavGroupsList,
                    ImageUri = "/ALROLIO;component/Resources/Images/Group.png"
                });
            }

            NavigationService.AddMenuItem(new NavMenuItemData<DataTransmissionView, DataTransmissionViewModel>()
            {
                GroupName = ShellStrings.LocksManagementGroup,
                Caption = ShellStrings.NavDataTransmission,
                ImageUri = "/ALROLIO;component/Resources/Images/Transmission.png"
            });

            // GuestCardManagementIsEnabled gates two entries, this one in LocksManagementGroup and
            // a setup entry later in ConfigurationGroup.
            if (VersionStrategy.GuestCardManagementIsEnabled)
            {
                NavigationService.AddMenuItem(new NavMenuItemData<GuestCardProgrammingView, GuestCardProgrammingViewModel>()
                {
                    GroupName = ShellStrings.LocksManagementGroup,
                    Caption = ShellStrings.NavDataGuestCardsProgramming,
                    ImageUri = "/ALROLIO;component/Resources/Images/RFID.png"
                });
            }

            NavigationService.AddMenuItem(new NavMenuItemData<HistoryView, HistoryViewModel>()
            {
                GroupName = ShellStrings.LocksManagementGroup,
                Caption = ShellStrings.NavHistory,
                ImageUri = "/ALROLIO;component/Resources/Images/History.png"
            });

            // Timer manegement
            NavigationService.AddMenuItem(new NavMenuItemData<IntervalsView, UserIntervalsViewModel>()
            {
                GroupName = ShellStrings.TimerManagementGroup,
                Caption = ShellStrings.NavUserIntervalsList,
                ImageUri = "/ALROLIO;component/Resources/Images/UserInterval4.png"
            });

            NavigationService.AddMenuItem(new NavMenuItemData<TimerSetsView, UserTimerSetsViewModel>()
            {
                GroupName = ShellStrings.TimerManagementGroup,
                Caption = ShellStrings.NavUserTimersList,
                ImageUri = "/ALROLIO;component/Resources/Images/UserTimer.png"
            });

            // When this flag is set, both the interval entry and the timer-set entry are added,
            // keeping them paired.
            if (VersionStrategy.IsPermanentTimersAvailable)
            {
                NavigationService.AddMenuItem(new NavMenuItemData<IntervalsView, PermanentIntervalsViewModel>()
                {
                    GroupName = ShellStrings.TimerManagementGroup,
                    Caption = ShellStrings.NavPermanentIntervalsList,
                    ImageUri = "/ALROLIO;component/Resources/Images/PermanentTimer02.png"
                });

                NavigationService.AddMenuItem(new NavMenuItemData<TimerSetsView, PermanentTimerSetsViewModel>()
                {
                    GroupName = ShellStrings.TimerManagementGroup,
                    Caption = ShellStrings.NavPermanentTimersList,
                    ImageUri = "/ALROLIO;component/Resources/Images/PermanentTimerG02.png"
                });
            }
            // Another pair of IntervalsView and TimerSetsView entries, added only when this flag
            // is set.
            if (VersionStrategy.IsALROLIOControlTimersAvailable)
            {
                NavigationService.AddMenuItem(new NavMenuItemData<IntervalsView, ALROLIOControlIntervalsViewModel>()
                {
                    GroupName = ShellStrings.TimerManagementGroup,
                    Caption = ShellStrings.NavALROLIOControlIntervalsList,
                    ImageUri = "/ALROLIO;component/Resources/Images/ControlTimer.png"
                });

                NavigationService.AddMenuItem(new NavMenuItemData<TimerSetsView, ALROLIOControlTimerSetsViewModel>()
                {
                    GroupName = ShellStrings.TimerManagementGroup,
                    Caption = ShellStrings.NavALROLIOControlTimerSetsList,
                    ImageUri = "/ALROLIO;component/Resources/Images/AlrolioControlTimers.png"
                });
            }

            //Calendar management
            NavigationService.AddMenuItem(new NavMenuItemData<OneTimeVacationsView, OneTimeVacationsViewModel>()
            {
                GroupName = ShellStrings.CalendarManagementGroup,
                Caption = ShellStrings.CalendarManagement_OneTimeVacationList,
                ImageUri = "/ALROLIO;component/Resources/Images/Einzelfeiertage.png"
            });

            NavigationService.AddMenuItem(new NavMenuItemData<PermanentVacationsView, PermanentVacationsViewModel>()
            {
                GroupName = ShellStrings.CalendarManagementGroup,
                Caption = ShellStrings.CalendarManagement_PermanentVacationList,
                ImageUri = "/ALROLIO;component/Resources/Images/KalenderPerman.png"
            });

            // ConfigurationGroup is created by whichever of its entries comes first: this one when
            // guest cards are enabled, otherwise the settings entry below. Either way it follows
            // the calendar group.
            if (VersionStrategy.GuestCardManagementIsEnabled)
            {
                NavigationService.AddMenuItem(new NavMenuItemData<GuestCardSetupView, GuestCardSetupViewModel>()
                {
                    GroupName = ShellStrings.ConfigurationGroup,
                    Caption = ShellStrings.NavGuestCardSetup,
                    ImageUri = "/ALROLIO;component/Resources/Images/RFIDsetup.png"
                });
            }

            NavigationService.AddMenuItem(new NavMenuItemData<SettingsView, SettingsViewModel>()
            {
                GroupName = ShellStrings.ConfigurationGroup,
                Caption = ShellStrings.NavSettings,
                ImageUri = "/ALROLIO;component/Resources/Images/AlrolioSetup.png"
            });

            // These entries set IsClientRequired to false so that View_ItemSelecting lets them
            // open while ClientsManager reports no initialized client. Every other entry keeps the
            // default of true.
            if (VersionStrategy.IsClientManagementAvailable)
            {
                NavigationService.AddMenuItem(new NavMenuItemData<OpenClientView, OpenClientViewModel>()
                {
                    GroupName = ShellStrings.ClientManagementGroup,
                    Caption = ShellStrings.NavOpenClient,
                    ImageUri = "/ALROLIO;component/Resources/Images/MandantOeffnen.png",
                    IsClientRequired = false
                });

                NavigationService.AddMenuItem(new NavMenuItemData<GenerateClientView, GenerateClientViewModel>()
                {
                    GroupName = ShellStrings.ClientManagementGroup,
                    Caption = ShellStrings.NavGenerateClient,
                    ImageUri = "/ALROLIO;component/Resources/Images/MandantErzeug.png",
                    IsClientRequired = false
                });
            }
        }
    }
}
