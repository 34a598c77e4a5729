/*
 * Merges module catalogs. Modules is evaluated afresh on each enumeration, so catalogs added later
 * also appear, and Initialize runs each catalog's Initialize in the order the catalogs were added.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Prism.Modularity;

namespace ALROLIO.Modularity
{
	/// <summary>
	/// The modules of several catalogs as one catalog.
	/// </summary>
	public class AggregateModuleCatalog : IModuleCatalog
	{
		private readonly List<IModuleCatalog> _catalogs = new List<IModuleCatalog>();

		public IEnumerable<ModuleInfo> Modules => _catalogs.SelectMany(c => c.Modules);

		public void AddCatalog(IModuleCatalog catalog)
		{
			_catalogs.Add(catalog);
		}

		public void Initialize()
		{
			foreach (var catalog in _catalogs)
				catalog.Initialize();
		}
	}
}
