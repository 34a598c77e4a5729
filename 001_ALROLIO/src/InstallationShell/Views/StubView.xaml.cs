/*
 * Placeholder wizard page whose header is a fixed literal, not a localized string.
 */
namespace ALROLIO.InstallationShell.Views
{
	public partial class StubView
	{
		public StubView()
		{
			InitializeComponent();
		}

		public override string Header { get { return "< Stub >"; } }
	}
}
