using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ALROLIO.UI.Controls
{
	/// <summary>
	/// A button that opens its menu below itself when clicked.
	/// </summary>
	public class DropDownButton : Button
	{
		private readonly ContextMenu _menu = new ContextMenu { Placement = PlacementMode.Bottom };

		public string Caption
		{
			get { return Content as string; }
			set { Content = value; }
		}

		public ItemCollection MenuItems => _menu.Items;

		public void ClearMenuItems() => _menu.Items.Clear();

		public void AddSeparator() => _menu.Items.Add(new Separator());

		public void AddMenuItem(string caption, ICommand command) =>
			_menu.Items.Add(new MenuItem { Header = caption, Command = command });

		protected override void OnClick()
		{
			base.OnClick();
			_menu.PlacementTarget = this;
			_menu.IsOpen = true;
		}
	}
}
