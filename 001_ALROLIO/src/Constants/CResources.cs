/*
 * Collects string constants that locate images, the navigation bar XAML styles, the help file and
 * the support web page; nothing is computed at runtime, since every member is a compile-time
 * const.
 */
using JetBrains.Annotations;

namespace ALROLIO.Constants
{
	// ReSharper disable InconsistentNaming
	[UsedImplicitly]
	internal sealed class CResources
	{
		/// <summary>
		/// Pack URIs of the form /ALROLIO;component/... resolve to resources compiled into the ALROLIO
		/// assembly, so renaming that assembly or moving a file under Resources/Images breaks every
		/// icon entry.
		/// </summary>
		public const string LargeMenuIcon = @"/ALROLIO;component/Resources/Images/LargeIcon.png";
		public const string UserIcon = @"/ALROLIO;component/Resources/Images/User.png";
		public const string UserToGroupIcon =  @"/ALROLIO;component/Resources/Images/UserToGroup.png";
		public const string ViewUserToGroupIcon =  @"/ALROLIO;component/Resources/Images/ViewUserToGroup.png";
		public const string LockIcon = @"/ALROLIO;component/Resources/Images/ALROLIO_Lock.png";
		public const string GroupsIcon = @"/ALROLIO;component/Resources/Images/Group.png";
		public const string DataTransmission = @"/ALROLIO;component/Resources/Images/Transmission.png";
		public const string RfidCard = @"/ALROLIO;component/Resources/Images/RFID.png";
		public const string History = @"/ALROLIO;component/Resources/Images/History.png";
		public const string TimerInterval = @"/ALROLIO;component/Resources/Images/UserInterval4.png";
		public const string UserTimerInterval = @"/ALROLIO;component/Resources/Images/UserTimer.png";
		public const string PermanentInterval = @"/ALROLIO;component/Resources/Images/PermanentTimer02.png";
		public const string PermanentGroup = @"/ALROLIO;component/Resources/Images/PermanentTimerG02.png";
		public const string ControlInterval  = @"/ALROLIO;component/Resources/Images/ControlTimer.png";
		public const string ControlTimer = @"/ALROLIO;component/Resources/Images/AlrolioControlTimers.png";
		public const string OneTimeHolidays = @"/ALROLIO;component/Resources/Images/Einzelfeiertage.png";
		public const string PermanentHolidays = @"/ALROLIO;component/Resources/Images/KalenderPerman.png";
		public const string RFidSetup = @"/ALROLIO;component/Resources/Images/RFIDsetup.png";
		public const string SoftwareSetup = @"/ALROLIO;component/Resources/Images/AlrolioSetup.png";
		public const string OpenClient = @"/ALROLIO;component/Resources/Images/MandantOeffnen.png";
		public const string NewClient = @"/ALROLIO;component/Resources/Images/MandantErzeug.png";
		/// <summary>
		/// Unlike the icon entries, this is a bare relative path without the assembly component
		/// prefix, so it resolves against whatever base the consumer uses rather than against the
		/// ALROLIO assembly.
		/// </summary>
		public const string Splash = @"Resources/Images/Splash.png";
		/// <summary>
		/// Points to a XAML file, not an image, but uses the same assembly-qualified pack form as
		/// the icons.
		/// </summary>
		public const string MainNavBarStylesUri = @"/ALROLIO;component/Navigation/NavBarStyles.xaml";
		/// <summary>
		/// A bare file name, so it is found relative to whatever location the caller resolves it
		/// against, not inside the assembly.
		/// </summary>
		public const string HelpFilePath = @"Help.pdf";

		/// <summary>
		/// The only absolute web address in this class; it is an external link, not an application
		/// resource.
		/// </summary>
		public const string WebSupportUrl = @"http://www.lockvendor.example/support/default.html/";
	}
}
