using ALROLIO.UI.Common;

// The functionalities the menu opens, each an empty view and view model; the client ones are in
// Clients/.

namespace ALROLIO.UI.Functionality.Calendars
{
	public class OneTimeVacationsView : FunctionalityView { }
	public class OneTimeVacationsViewModel : ViewModel { }
	public class PermanentVacationsView : FunctionalityView { }
	public class PermanentVacationsViewModel : ViewModel { }
}

namespace ALROLIO.UI.Functionality.GuestCardSetup
{
	public class GuestCardSetupView : FunctionalityView { }
	public class GuestCardSetupViewModel : ViewModel { }
	public class GuestCardProgrammingView : FunctionalityView { }
	public class GuestCardProgrammingViewModel : ViewModel { }
}

namespace ALROLIO.UI.Functionality.Intervals
{
	public class IntervalsView : FunctionalityView { }
	public class UserIntervalsViewModel : ViewModel { }
	public class PermanentIntervalsViewModel : ViewModel { }
	public class ALROLIOControlIntervalsViewModel : ViewModel { }
}

namespace ALROLIO.UI.Functionality.Locks
{
	public class LocksListView : FunctionalityView { }
	public class LocksListViewModel : ViewModel { }
	public class GroupsView : FunctionalityView { }
	public class GroupsViewModel : ViewModel { }
	public class DataTransmissionView : FunctionalityView { }
	public class DataTransmissionViewModel : ViewModel { }
}

namespace ALROLIO.UI.Functionality.Reports
{
	public class HistoryView : FunctionalityView { }
	public class HistoryViewModel : ViewModel { }
}

namespace ALROLIO.UI.Functionality.Settings
{
	public class SettingsView : FunctionalityView { }
	public class SettingsViewModel : ViewModel { }
}

namespace ALROLIO.UI.Functionality.TimerSets
{
	public class TimerSetsView : FunctionalityView { }
	public class UserTimerSetsViewModel : ViewModel { }
	public class PermanentTimerSetsViewModel : ViewModel { }
	public class ALROLIOControlTimerSetsViewModel : ViewModel { }
}

namespace ALROLIO.UI.Functionality.Users
{
	public class UsersView : FunctionalityView { }
	public class UsersViewModel : ViewModel { }
	public class UserToGroupAssociationView : FunctionalityView { }
	public class UserToGroupAssociationViewModel : ViewModel { }
	public class UsersLocksView : FunctionalityView { }
	public class UserToLockDirectRelationViewModel : ViewModel { }
	public class UserToLocksAllRelationsViewModel : ViewModel { }
}
