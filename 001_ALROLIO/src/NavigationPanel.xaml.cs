/*
 * Draws the navigation panel's background and USB-state image. The constructor loads one image per
 * USB state and one background set per application version. SetCurrentVersion applies a version's
 * image and label colors, SetUsbState swaps the state image and SetClientLocation sets the
 * location text.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using AppVersion = ALROLIO.Versioning.AppVersion;

namespace ALROLIO
{
	/// <summary>
	/// One version's look: the background image, the brush for label text and the brush behind the
	/// panel.
	/// </summary>
	public class BackgroundData
	{
		public ImageSource ImageSource { get; set; }
		public Brush LabelsForeground { get; set; }
		public Brush OuterBackground { get; set; }
	}

	public partial class NavigationPanel : UserControl
	{
		private UsbState _currentState;
		private Dictionary<UsbState, ImageSource> _usbImagesMap;
		private Dictionary<AppVersion, BackgroundData> _backgroundMap;

		public NavigationPanel()
		{
			InitializeComponent();
			// Images are loaded once here as pack resources and reused by every later call.
			_usbImagesMap = new Dictionary<UsbState, ImageSource>();
			_usbImagesMap[UsbState.ProgstationNotDetected] = new BitmapImage(new System.Uri("pack://application:,,,/Resources/Images/UsbStates/prog_not_detected.png"));
			_usbImagesMap[UsbState.WrongProgstation] = new BitmapImage(new System.Uri("pack://application:,,,/Resources/Images/UsbStates/prog_wrong.png"));
			_usbImagesMap[UsbState.Ok] = new BitmapImage(new System.Uri("pack://application:,,,/Resources/Images/UsbStates/prog_ok.png"));

			_backgroundMap = new Dictionary<AppVersion, BackgroundData>();
			_backgroundMap[AppVersion.Light] = new BackgroundData
			{
				ImageSource = new BitmapImage(new System.Uri("pack://application:,,,/Resources/Images/BackgroundMain_Light.jpg")),
				OuterBackground = Brushes.White,
				LabelsForeground = Brushes.Black
			};
			_backgroundMap[AppVersion.System] = new BackgroundData
			{
				ImageSource = new BitmapImage(new System.Uri("pack://application:,,,/Resources/Images/BackgroundMain_System.jpg")),
				OuterBackground = Brushes.White,
				LabelsForeground = Brushes.Black
			};
			_backgroundMap[AppVersion.SystemPlus] = new BackgroundData	
			{
				ImageSource = new BitmapImage(new System.Uri("pack://application:,,,/Resources/Images/BackgroundMain_SystemPlus.jpg")),
				OuterBackground = Brushes.White,
				LabelsForeground = Brushes.Black
			};
			// The panel shows the not-detected image until the first state change.
			imgState.Source = _usbImagesMap[UsbState.ProgstationNotDetected];
		}

		public void SetCurrentVersion(AppVersion version)
		{
			// Only Light, System and SystemPlus have entries; any other version throws
			// KeyNotFoundException.
			var backData = _backgroundMap[version];
			imgBackground.Source = backData.ImageSource;
			Background = backData.OuterBackground;
			tblUsbCaption.Foreground = backData.LabelsForeground;
			tblClientLocation.Foreground = backData.LabelsForeground;
			tblCientLocationLabel.Foreground = backData.LabelsForeground;
		}

		public void SetClientLocation(string location)
		{
			tblClientLocation.Text = location;
		}

		public void SetUsbState(UsbState state)
		{
			// The image is replaced only when the state changes; a state missing from the map
			// throws KeyNotFoundException.
			if (_currentState != state)
			{
				_currentState = state;
				imgState.Source = _usbImagesMap[_currentState];
			}
		}
	}
}
