/*
 * Shows the About window: on load it fills the title, the application version line and the
 * wireless adapter line from localized strings, the injected version strategy and the hardware
 * entry. Its button opens the vendor website in the default browser.
 */
using System.Windows;
using Unity;
using AppVersion = ALROLIO.Versioning.AppVersion;

namespace ALROLIO
{
	public partial class AboutWindow
	{
		#region Dependency properties

		/// <summary>
		/// Both properties are filled by Unity property injection, so the window must be built up
		/// through the container before Loaded runs, or these reads fail.
		/// </summary>
		[Dependency]
		public Versioning.IVersionStrategy VersionStrategy { get; set; }

		[Dependency]
		public HW.IHardwareEntry HardwareEntry { get; set; }

		#endregion

		public AboutWindow() => InitializeComponent();

		private void btnOpenWebsite_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// An exception from opening the browser is shown as an error.
				System.Diagnostics.Process.Start("http://www.lock-vendor.example/live_website/html/default/ff80808221beafb6012254103e2000dc.de.html/");
			}
			catch (System.Exception ex)
			{
				Common.ExceptionHandling.ExceptionHelper.HandleUiNotify(ex);
			}
			finally
			{
			}
		}

		private void DXWindow_Loaded(object sender, RoutedEventArgs e)
		{
			Title = Localization.LocalizationFiles.Shell.ShellStrings.ApplicationCaption;

			txtAppVersion.Text = string.Format("ALROLIO SOFTWARE {0} - {1} 5.2",
				AppServices.VersionHelper.GetVersionString(VersionStrategy),
				Localization.LocalizationFiles.Shell.ShellStrings.TxtVersion);

			string adapterVersion;
			// A missing dongle and an empty adapter version both fall back to the localized
			// not-recognized text.
			if (HardwareEntry.DonglePlugged == null || string.IsNullOrEmpty(HardwareEntry.DonglePlugged.AdapterVersion))
				adapterVersion = Localization.LocalizationFiles.Shell.ShellStrings.WirelessAdapterVersionNotRecognizedPostfix;
			else
				adapterVersion = HardwareEntry.DonglePlugged.AdapterVersion;

			txtAdapter.Text = string.Format("{0} - {1} {2}",
				Localization.LocalizationFiles.Shell.ShellStrings.UsbStateCaption,
				Localization.LocalizationFiles.Shell.ShellStrings.TxtVersion,
				adapterVersion);
		}
	}
}
