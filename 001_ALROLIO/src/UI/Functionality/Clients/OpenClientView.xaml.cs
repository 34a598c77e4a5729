namespace ALROLIO.UI.Functionality.Clients
{
	public partial class OpenClientView
	{
		public OpenClientView()
		{
			InitializeComponent();
		}
	}
}
