// Stands in for DevExpress WPF NavBar: groups shown one under another, each a list of items.
// Setting a group's SelectedItem asks View.ItemSelecting first; a cancel keeps the old item.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/navbar", "DevExpress.Xpf.NavBar")]

namespace DevExpress.Xpf.NavBar
{
	public class NavBarControl : ItemsControl
	{
		public NavBarControl()
		{
			Groups.CollectionChanged += (s, e) =>
			{
				if (e.NewItems != null)
				{
					foreach (NavBarGroup group in e.NewItems)
					{
						group.Owner = this;
					}
				}
			};
			ItemsSource = Groups;
		}

		public ObservableCollection<NavBarGroup> Groups { get; } = new ObservableCollection<NavBarGroup>();

		/// <summary>
		/// View is fixed here and cannot be replaced, unlike DevExpress, where NavBarControl.View
		/// is a settable property that chooses the layout.
		/// </summary>
		public NavBarView View { get; } = new NavBarView();
	}

	public class NavBarView
	{
		public event EventHandler<NavBarItemSelectingEventArgs> ItemSelecting;

		public event EventHandler<NavBarItemSelectedEventArgs> ItemSelected;

		internal bool OnItemSelecting(NavBarItem newItem)
		{
			var e = new NavBarItemSelectingEventArgs { NewItem = newItem };
			ItemSelecting?.Invoke(this, e);
			return !e.Cancel;
		}

		internal void OnItemSelected()
		{
			ItemSelected?.Invoke(this, new NavBarItemSelectedEventArgs());
		}
	}

	public class NavBarItemSelectingEventArgs : CancelEventArgs
	{
		public NavBarItem NewItem { get; set; }
	}

	public class NavBarItemSelectedEventArgs : EventArgs
	{
	}

	public class NavBarGroup : GroupBox
	{
		private readonly ListBox _list = new ListBox();
		private NavBarItem _selectedItem;

		public NavBarGroup()
		{
			_list.ItemsSource = Items;
			_list.SelectionChanged += (s, e) => SelectedItem = (NavBarItem)_list.SelectedItem;
			Content = _list;
		}

		internal NavBarControl Owner { get; set; }

		public ObservableCollection<NavBarItem> Items { get; } = new ObservableCollection<NavBarItem>();

		public Style ItemVisualStyle
		{
			get { return _list.ItemContainerStyle; }
			set { _list.ItemContainerStyle = value; }
		}

		public NavBarItem SelectedItem
		{
			get { return _selectedItem; }
			set
			{
				if (value == _selectedItem)
				{
					return;
				}
				if (Owner != null && !Owner.View.OnItemSelecting(value))
				{
					_list.SelectedItem = _selectedItem;
					return;
				}
				_selectedItem = value;
				_list.SelectedItem = value;
				Owner?.View.OnItemSelected();
			}
		}
	}

	public class NavBarItem : ListBoxItem
	{
		public static readonly DependencyProperty ImageSourceProperty =
			DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(NavBarItem));

		public ImageSource ImageSource
		{
			get { return (ImageSource)GetValue(ImageSourceProperty); }
			set { SetValue(ImageSourceProperty, value); }
		}
	}
}
