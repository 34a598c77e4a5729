// Stands in for DevExpress WPF Editors (ComboBoxEdit, TextEdit, SpinEdit, CheckEdit, ProgressBarEdit):
// plain WPF controls with the members the program uses.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]

namespace DevExpress.Xpf.Editors
{
	public class ComboBoxEdit : ComboBox
	{
		public static readonly RoutedEvent SelectedIndexChangedEvent = EventManager.RegisterRoutedEvent(
			"SelectedIndexChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ComboBoxEdit));

		public event RoutedEventHandler SelectedIndexChanged
		{
			add { AddHandler(SelectedIndexChangedEvent, value); }
			remove { RemoveHandler(SelectedIndexChangedEvent, value); }
		}

		public object SelectedItemValue
		{
			get { return SelectedItem; }
		}

		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);
			RaiseEvent(new RoutedEventArgs(SelectedIndexChangedEvent, this));
		}
	}

	public class TextEdit : TextBox
	{
	}

	/// <summary>A text box holding a number; EditValue is the typed number, capped at MaxValue.</summary>
	public class SpinEdit : TextBox
	{
		public decimal? MaxValue { get; set; }

		public object EditValue
		{
			get
			{
				decimal.TryParse(Text, out var value);
				return MaxValue < value ? MaxValue.Value : value;
			}
			set { Text = Convert.ToString(value); }
		}
	}

	public class CheckEdit : CheckBox
	{
	}

	public class ProgressBarStyleSettings
	{
	}

	public class ProgressBarMarqueeStyleSettings : ProgressBarStyleSettings
	{
	}

	public class ProgressBarEdit : ProgressBar
	{
		private ProgressBarStyleSettings _styleSettings;

		public ProgressBarStyleSettings StyleSettings
		{
			get { return _styleSettings; }
			set
			{
				_styleSettings = value;
				IsIndeterminate = value is ProgressBarMarqueeStyleSettings;
			}
		}
	}
}
