// Stands in for Prism 4's Microsoft.Practices.Prism.Regions. No XAML of the program declares a
// region, so a region is made on first use by name and keeps the views added to it.
using System.Collections.Generic;
using System.Windows;

namespace Microsoft.Practices.Prism.Regions
{
	public interface IRegion
	{
		void Add(object view);

		void Remove(object view);
	}

	public interface IRegionCollection
	{
		IRegion this[string regionName] { get; }
	}

	public interface IRegionManager
	{
		IRegionCollection Regions { get; }
	}

	public class RegionManager : IRegionManager, IRegionCollection
	{
		public static readonly DependencyProperty RegionManagerProperty =
			DependencyProperty.RegisterAttached("RegionManager", typeof(IRegionManager), typeof(RegionManager));

		private readonly Dictionary<string, Region> _regions = new Dictionary<string, Region>();

		public IRegionCollection Regions => this;

		public IRegion this[string regionName]
		{
			get
			{
				if (!_regions.TryGetValue(regionName, out var region))
					_regions[regionName] = region = new Region();
				return region;
			}
		}

		public static void SetRegionManager(DependencyObject target, IRegionManager value)
		{
			target.SetValue(RegionManagerProperty, value);
		}

		/// <summary>
		/// Regions declared in XAML would be created here; the program declares none.
		/// </summary>
		public static void UpdateRegions()
		{
		}

		private class Region : IRegion
		{
			private readonly List<object> _views = new List<object>();

			public void Add(object view) => _views.Add(view);

			public void Remove(object view) => _views.Remove(view);
		}
	}
}
