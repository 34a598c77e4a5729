namespace ALROLIO.UI.Functionality.Clients
{
	public partial class GenerateClientView
	{
		public GenerateClientView()
		{
			InitializeComponent();
		}
	}
}
